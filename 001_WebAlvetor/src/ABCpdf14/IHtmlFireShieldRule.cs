namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// A FireShield rule as the HTML options hand it on: each rule writes its own XML element.
	/// </summary>
	public interface IHtmlFireShieldRule {
		string Serialize();
	}
}
