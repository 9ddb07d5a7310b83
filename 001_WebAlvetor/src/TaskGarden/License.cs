/*
 * Holds the details of one license (order reference, licensee, type and an optional expiry date)
 * as a serializable record. These four values are fixed by the constructor. Description is the
 * only value that can change later, and only code inside the assembly can set it.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.TaskGarden
{
	[Serializable]
	internal sealed class License
	{
		internal const int kStructureVersion = 1;	//update this if the license structure changes

		private readonly string _orderRef;
		private readonly string _licensee;
		private readonly LicenseType _type;
		private readonly DateTime? _expiry;

		/// <summary>
		/// The constructor does not set this, so it stays null until code in the assembly assigns
		/// it.
		/// </summary>
		private string _description;

		internal License( string orderRef, string licensee, LicenseType type, DateTime? expiry )
		{
			_orderRef = orderRef;
			_type = type;
			_expiry = expiry;
			_licensee = licensee;
		}

		public string Description
		{
			get { return _description; } 
			internal set { _description = value; }
		}

		public string OrderRef { get { return _orderRef; } }
		public string Licensee { get { return _licensee; } }
		public LicenseType Type { get { return _type; } }
		public DateTime? Expiry { get { return _expiry; } }
	}
}
