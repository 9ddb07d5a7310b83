/*
 * Refers to an indirect object, written as a RefAtom or as text giving its id and generation
 * followed by R, such as 12 0 R.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {

	sealed class PdfReference : PdfData {
		IndirectObject m_object;

		public PdfReference(IndirectObject obj) {
			m_object = obj;
		}

		public IndirectObject Object { get { return m_object; } }

		public override Atom ToAtom() {
			return new RefAtom(m_object);
		}

		public override string ToString() {
			NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
			return string.Format("{0} {1} R", m_object.ID.ToString(format), m_object.Gen.ToString(format));
		}

		/// <summary>
		/// True for the same instance or for any object with an equal id and generation.
		/// </summary>
		public bool References(IndirectObject obj) {
			return obj == m_object || (obj.ID == m_object.ID && obj.Gen == m_object.Gen);
		}
	}

}
