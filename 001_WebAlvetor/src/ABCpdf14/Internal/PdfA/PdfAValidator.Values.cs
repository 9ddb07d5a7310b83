using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	// The IValue members of the value accessors declared in PdfAValidator.Support.cs, as the constraint checks of
	// PdfAValidator.Constraints.cs call them: Describe() reads the value's text, Describe(text) names it in a
	// message, IsDeprecated() tells whether a Text constraint can read it, IsDefined() whether a
	// Defined constraint can look it up, and IsSupported() whether the listed value is defined by
	// the constraint's spec.
	internal partial class PdfAValidator
	{
		private partial struct AtomValue
		{
			public string Describe() { return null; }
			public string Describe(string typeName) { return null; }
			public bool IsDefined() { return false; }
			public bool IsDeprecated() { return false; }
			public bool IsSupported(string name, PdfALevel level, PdfSpec spec) { return false; }
		}

		private partial struct NumberValue
		{
			public string Describe() { return num == null ? null : num.Real.ToString(PdfValidator.NumberFormat); }
			public string Describe(string typeName) { return typeName; }
			public bool IsDefined() { return enums != null && num != null; }
			public bool IsDeprecated() { return true; }
			public bool IsSupported(string name, PdfALevel level, PdfSpec spec)
			{
				NumberDef.EnumDef enumDef;
				return enums.TryGetValue(num.Real, out enumDef) && !enumDef.PdfSpec.Above(level, spec);
			}
		}

		private partial struct StringValue
		{
			public string Describe() { return str == null ? null : str.Text; }
			public string Describe(string typeName) { return typeName; }
			public bool IsDefined() { return false; }
			public bool IsDeprecated() { return true; }
			public bool IsSupported(string name, PdfALevel level, PdfSpec spec) { return false; }
		}

		private partial struct NameValue
		{
			public string Describe() { return name == null ? null : name.Text; }
			public string Describe(string typeName) { return typeName; }
			public bool IsDefined() { return enums != null; }
			public bool IsDeprecated() { return true; }
			public bool IsSupported(string name, PdfALevel level, PdfSpec spec)
			{
				NameDef.EnumDef enumDef;
				return name != null && enums.TryGetValue(name, out enumDef) && !enumDef.PdfSpec.Above(level, spec);
			}
		}

		// The checks that ValidateItem defers until the definition scope completes.
		private sealed partial class FormatItemCheck
		{
			public void CheckRequired() { validator.CheckRequired(ref formatItem, itemDef, flags, constraints); }
		}

		private sealed partial class FormatItemState
		{
			public void CheckDisallowed() { validator.CheckDisallowed(ref formatItem, flags, state, constraints, item, entry, vobj); }
		}
	}
}
