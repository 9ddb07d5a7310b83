/*
 * Defines two field element types whose parameterless constructors mark the element as indirect.
 * Every other constructor chains to that one, so an element built from a relation with
 * CreationOptions.Default stays indirect, and only CreationOptions.Direct makes it direct.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements {
	public class PushbuttonFieldElement	: FieldElement {
		#region Constructors
		/// <summary>
		/// Indirect is set before any Assign or Create runs, because all the other constructors
		/// call this one first.
		/// </summary>
		public PushbuttonFieldElement():base() {Indirect = true;}
		public PushbuttonFieldElement(Atom atom, IndirectObject host):this(){
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public PushbuttonFieldElement(IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public PushbuttonFieldElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Overrides
		public override object Clone() {
			return Clone(this,Indirect);
		}
		/// <summary>
		/// No entries are cached at this level, so clearing only forwards to FieldElement.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
	public class RadioFieldElement	: FieldElement {
		#region Constructors
		public RadioFieldElement():base() {Indirect = true;}
		public RadioFieldElement(Atom atom, IndirectObject host):this(){
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public RadioFieldElement(IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Overrides
		public override object Clone() {
			return Clone(this,Indirect);
		}
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
