/*
 * Declares tables of internal string constants, one static class per group, with AuxCode.Local
 * nesting a second class inside the first. Every member is a compile-time const, so the compiler
 * writes the literal into each place that names it, and any member can serve as a switch case
 * label or an attribute argument. No table holds state or runs code, so nothing depends on the
 * order in which the tables are first touched. Across every table no two members share a value,
 * because each value either begins with a prefix that only its own table uses or, in
 * SignatureEntryNames, contains no dot at all.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements {
	// Name tables that the elements read their entry names and messages from. Their text is not part
	// of the source (like the strings behind am.bkj), so each value is a placeholder made from its own
	// key (the member path), never the text. Getting and setting an entry use the same key, so a value
	// written through an element reads back through it.
	internal static class af {
		/// <summary>
		/// Members of this table are reached only by name at compile time, so reordering or
		/// inserting members changes no value. Each value differs from its neighbours only in its
		/// last characters; af._05f and af._060, for example, differ in the final two.
		/// </summary>
		internal const string _051 = "af._051";
		internal const string _052 = "af._052";
		internal const string _053 = "af._053";
		internal const string _054 = "af._054";
		internal const string _055 = "af._055";
		internal const string _056 = "af._056";
		internal const string _057 = "af._057";
		internal const string _058 = "af._058";
		internal const string _059 = "af._059";
		internal const string _05a = "af._05a";
		internal const string _05b = "af._05b";
		internal const string _05c = "af._05c";
		internal const string _05d = "af._05d";
		internal const string _05e = "af._05e";
		internal const string _05f = "af._05f";
		internal const string _060 = "af._060";
		internal const string _061 = "af._061";
		internal const string _062 = "af._062";
		internal const string _063 = "af._063";
		internal const string _064 = "af._064";
		internal const string _065 = "af._065";
		internal const string _066 = "af._066";
		internal const string _067 = "af._067";
		internal const string _068 = "af._068";
		internal const string _069 = "af._069";
		internal const string _06a = "af._06a";
		internal const string _06b = "af._06b";
		internal const string _06c = "af._06c";
		internal const string _06d = "af._06d";
		internal const string _06e = "af._06e";
		internal const string _06f = "af._06f";
		internal const string _06g = "af._06g";
		internal const string _06h = "af._06h";
		internal const string _06i = "af._06i";
		internal const string _070 = "af._070";
		internal const string _071 = "af._071";
		internal const string _073 = "af._073";
		internal const string _074 = "af._074";
		internal const string _075 = "af._075";
		internal const string _076 = "af._076";
		internal const string _077 = "af._077";
		internal const string _078 = "af._078";
		internal const string _079 = "af._079";
		internal const string _07a = "af._07a";
		internal const string _07b = "af._07b";
		internal const string _07c = "af._07c";
		internal const string _07d = "af._07d";
		internal const string _07e = "af._07e";
		internal const string _07f = "af._07f";
		internal const string _080 = "af._080";
		internal const string _09e = "af._09e";
		internal const string _0a0 = "af._0a0";
		internal const string _0a3 = "af._0a3";
		internal const string _0a4 = "af._0a4";
		internal const string _0bb = "af._0bb";
		internal const string _0bc = "af._0bc";
	}
	/// <summary>
	/// A value here is "EPDF." plus the member name, so EPDF.Type is "EPDF.Type". That differs from
	/// Entries.Type ("Entries.Type") and EntryNames.Type ("em.Type"), so a lookup made with one of
	/// them never finds an entry stored under another. The table name therefore decides the key as
	/// much as the member name does.
	/// </summary>
	internal static class EPDF {
		internal const string APIVersion = "EPDF.APIVersion";
		internal const string C = "EPDF.C";
		internal const string Category = "EPDF.Category";
		internal const string D = "EPDF.D";
		internal const string Desc = "EPDF.Desc";
		internal const string F = "EPDF.F";
		internal const string FD = "EPDF.FD";
		internal const string ID = "EPDF.ID";
		internal const string Icon = "EPDF.Icon";
		internal const string InitialFields = "EPDF.InitialFields";
		internal const string Kids = "EPDF.Kids";
		internal const string Layout = "EPDF.Layout";
		internal const string Limits = "EPDF.Limits";
		/// <summary>
		/// "EPDF.LoadType" is a leading part of both "EPDF.LoadTypeDynamic" and
		/// "EPDF.LoadTypeStart". Only whole-string equality tells the three apart; a starts-with
		/// test on LoadType would match all three.
		/// </summary>
		internal const string LoadType = "EPDF.LoadType";
		internal const string LoadTypeDynamic = "EPDF.LoadTypeDynamic";
		internal const string LoadTypeStart = "EPDF.LoadTypeStart";
		internal const string Locale = "EPDF.Locale";
		internal const string Name = "EPDF.Name";
		internal const string NumberFormatF_Round = "EPDF.NumberFormatF_Round";
		internal const string NumberFormatF_Truncate = "EPDF.NumberFormatF_Truncate";
		internal const string NumberFormatO_Prefix = "EPDF.NumberFormatO_Prefix";
		internal const string NumberFormatO_Suffix = "EPDF.NumberFormatO_Suffix";
		internal const string Nums = "EPDF.Nums";
		internal const string O = "EPDF.O";
		internal const string PS = "EPDF.PS";
		internal const string RD = "EPDF.RD";
		internal const string RT = "EPDF.RT";
		internal const string Resources = "EPDF.Resources";
		internal const string SS = "EPDF.SS";
		internal const string SWF = "EPDF.SWF";
		internal const string Strings = "EPDF.Strings";
		internal const string Type = "EPDF.Type";
		internal const string TypeNavigator = "EPDF.TypeNavigator";
		internal const string TypeNumberFormat = "EPDF.TypeNumberFormat";
		internal const string U = "EPDF.U";
		internal const string Version = "EPDF.Version";
	}
	/// <summary>
	/// The value of a nested member repeats both class names.
	/// AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574 is that same path as a
	/// string, with its suffix unchanged.
	/// </summary>
	internal static class AuxCode {
		internal static class Local {
			/// <summary>
			/// Every member name in Local ends in a 32-character hexadecimal suffix that is part of
			/// both the name and the value. Members are told apart by their full names, and the
			/// suffix is never read or parsed.
			/// </summary>
			internal const string LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA = "AuxCode.Local.LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA";
			internal const string LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1 = "AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1";
			internal const string LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF = "AuxCode.Local.LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF";
			internal const string LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68 = "AuxCode.Local.LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68";
			internal const string LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12 = "AuxCode.Local.LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12";
			internal const string LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B = "AuxCode.Local.LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B";
			internal const string LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6 = "AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6";
			internal const string LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8 = "AuxCode.Local.LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8";
			internal const string LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D = "AuxCode.Local.LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D";
			internal const string LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71 = "AuxCode.Local.LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71";
			internal const string LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2 = "AuxCode.Local.LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2";
			internal const string LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76 = "AuxCode.Local.LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76";
			internal const string LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D = "AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D";
			internal const string LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574 = "AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574";
			internal const string LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D = "AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D";
			internal const string LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659 = "AuxCode.Local.LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659";
			internal const string LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4 = "AuxCode.Local.LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4";
			internal const string LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9 = "AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9";
			internal const string LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713 = "AuxCode.Local.LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713";
			internal const string LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC = "AuxCode.Local.LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC";
			internal const string LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215 = "AuxCode.Local.LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215";
			/// <summary>
			/// The two UnableToCreate members share the same leading word and differ only in their
			/// suffixes, so the full member name decides which of the two strings a caller
			/// receives.
			/// </summary>
			internal const string UnableToCreate88DD3972AFCD48BF8470E648ADC147D1 = "AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1";
			internal const string UnableToCreateC45D50721F134E87A683150ADF2C1D8C = "AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C";
		}
	}
	/// <summary>
	/// Every member here starts with S_, and the value keeps that prefix after the class name:
	/// Singletons.S_Type is "Singletons.S_Type". It therefore cannot equal EPDF.Type or
	/// Entries.Type, even though the three names end alike.
	/// </summary>
	internal static class Singletons {
		internal const string S_A = "Singletons.S_A";
		internal const string S_C = "Singletons.S_C";
		internal const string S_Count = "Singletons.S_Count";
		internal const string S_Dest = "Singletons.S_Dest";
		/// <summary>
		/// "Singletons.S_DestOutputProfile" is a leading part of
		/// "Singletons.S_DestOutputProfileRef". S_OutputCondition and S_OutputConditionIdentifier
		/// pair the same way below, so only exact comparison separates each pair.
		/// </summary>
		internal const string S_DestOutputProfile = "Singletons.S_DestOutputProfile";
		internal const string S_DestOutputProfileRef = "Singletons.S_DestOutputProfileRef";
		internal const string S_F = "Singletons.S_F";
		internal const string S_First = "Singletons.S_First";
		internal const string S_Info = "Singletons.S_Info";
		internal const string S_Last = "Singletons.S_Last";
		internal const string S_MixingHints = "Singletons.S_MixingHints";
		internal const string S_Next = "Singletons.S_Next";
		internal const string S_OutputCondition = "Singletons.S_OutputCondition";
		internal const string S_OutputConditionIdentifier = "Singletons.S_OutputConditionIdentifier";
		internal const string S_OutputIntent = "Singletons.S_OutputIntent";
		internal const string S_Parent = "Singletons.S_Parent";
		internal const string S_Prev = "Singletons.S_Prev";
		internal const string S_RegistryName = "Singletons.S_RegistryName";
		internal const string S_S = "Singletons.S_S";
		internal const string S_SE = "Singletons.S_SE";
		internal const string S_SpectralData = "Singletons.S_SpectralData";
		internal const string S_StructTreeRoot = "Singletons.S_StructTreeRoot";
		internal const string S_Title = "Singletons.S_Title";
		internal const string S_Type = "Singletons.S_Type";
	}
	/// <summary>
	/// Entries.Subtype ("Entries.Subtype") and EntryNames.Subtype ("em.Subtype") share a member
	/// name but not a value. Which table a caller names picks which key is used.
	/// </summary>
	internal static class Entries {
		internal const string Base = "Entries.Base";
		internal const string BlackIs1 = "Entries.BlackIs1";
		internal const string Columns = "Entries.Columns";
		internal const string DamagedRowsBeforeError = "Entries.DamagedRowsBeforeError";
		internal const string EncodedByteAlign = "Entries.EncodedByteAlign";
		internal const string EndOfBlock = "Entries.EndOfBlock";
		internal const string EndOfLine = "Entries.EndOfLine";
		internal const string Ff = "Entries.Ff";
		internal const string IT = "Entries.IT";
		internal const string Issuer = "Entries.Issuer";
		internal const string K = "Entries.K";
		internal const string KeyUsage = "Entries.KeyUsage";
		internal const string OID = "Entries.OID";
		internal const string Rows = "Entries.Rows";
		internal const string SignaturePolicyCommitmentType = "Entries.SignaturePolicyCommitmentType";
		internal const string SignaturePolicyHashAlgorithm = "Entries.SignaturePolicyHashAlgorithm";
		internal const string SignaturePolicyHashValue = "Entries.SignaturePolicyHashValue";
		internal const string SignaturePolicyOID = "Entries.SignaturePolicyOID";
		internal const string Subject = "Entries.Subject";
		internal const string SubjectDN = "Entries.SubjectDN";
		internal const string Subtype = "Entries.Subtype";
		internal const string Type = "Entries.Type";
		internal const string URL = "Entries.URL";
		internal const string URLType = "Entries.URLType";
	}
	/// <summary>
	/// Every member name starts with IntName_ followed by P_ or V_, and the value repeats the whole
	/// name after "SRData.". SRData.IntName_V_On, for example, is "SRData.IntName_V_On", distinct
	/// from IntName_V_Off and IntName_V_Org only in its last characters.
	/// </summary>
	internal static class SRData {
		internal const string IntName_P_Count = "SRData.IntName_P_Count";
		internal const string IntName_P_ExportState = "SRData.IntName_P_ExportState";
		internal const string IntName_P_First = "SRData.IntName_P_First";
		internal const string IntName_P_Lang = "SRData.IntName_P_Lang";
		internal const string IntName_P_Last = "SRData.IntName_P_Last";
		internal const string IntName_P_Max = "SRData.IntName_P_Max";
		internal const string IntName_P_Min = "SRData.IntName_P_Min";
		internal const string IntName_P_Name = "SRData.IntName_P_Name";
		internal const string IntName_P_Preferred = "SRData.IntName_P_Preferred";
		internal const string IntName_P_PrintState = "SRData.IntName_P_PrintState";
		internal const string IntName_P_Subtype = "SRData.IntName_P_Subtype";
		internal const string IntName_P_Type = "SRData.IntName_P_Type";
		internal const string IntName_P_ViewState = "SRData.IntName_P_ViewState";
		internal const string IntName_V_FiveDMap = "SRData.IntName_V_FiveDMap";
		internal const string IntName_V_FourDMap = "SRData.IntName_V_FourDMap";
		internal const string IntName_V_Ind = "SRData.IntName_V_Ind";
		internal const string IntName_V_Off = "SRData.IntName_V_Off";
		internal const string IntName_V_On = "SRData.IntName_V_On";
		internal const string IntName_V_Org = "SRData.IntName_V_Org";
		internal const string IntName_V_Outlines = "SRData.IntName_V_Outlines";
		internal const string IntName_V_PageThasHotspots = "SRData.IntName_V_PageThasHotspots";
		internal const string IntName_V_SixDMap = "SRData.IntName_V_SixDMap";
		internal const string IntName_V_Ttl = "SRData.IntName_V_Ttl";
	}
	/// <summary>
	/// Members fall into three groups by the part before the first underscore: five DK1, three DK2
	/// and seven RD1. Each name ends in a 32-character hexadecimal suffix. Within a group only that
	/// suffix separates members, so each must be named in full.
	/// </summary>
	internal static class RS {
		internal const string DK1_1068DBC9F012590E0B9DF4B03EDE5D20 = "RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20";
		internal const string DK1_23B13E641741A9812CC7AD703836DB02 = "RS.DK1_23B13E641741A9812CC7AD703836DB02";
		internal const string DK1_2E1D2BD23488FC657BEB7B4888E0DD89 = "RS.DK1_2E1D2BD23488FC657BEB7B4888E0DD89";
		internal const string DK1_3D6380436FE3DBD20E782D15B8F13201 = "RS.DK1_3D6380436FE3DBD20E782D15B8F13201";
		internal const string DK1_A7A167457B5C587D2BE3474FA941E208 = "RS.DK1_A7A167457B5C587D2BE3474FA941E208";
		internal const string DK2_2BC1AE37FFAE2989CBA91A50C037DA36 = "RS.DK2_2BC1AE37FFAE2989CBA91A50C037DA36";
		internal const string DK2_AF3020B43DA06FDB39623FA51C838F89 = "RS.DK2_AF3020B43DA06FDB39623FA51C838F89";
		internal const string DK2_C2B093F6DC510139366488366CFE58DD = "RS.DK2_C2B093F6DC510139366488366CFE58DD";
		internal const string RD1_28B362FF7AD97E4AF401E30641A3B08D = "RS.RD1_28B362FF7AD97E4AF401E30641A3B08D";
		internal const string RD1_2952EE0E5CF73ADDC1FBC531492E4362 = "RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362";
		internal const string RD1_2A116D736A7B846C38DBFE18A363F06B = "RS.RD1_2A116D736A7B846C38DBFE18A363F06B";
		internal const string RD1_528BACB3C3F2E8948B6F5D6C1621FCE4 = "RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4";
		internal const string RD1_7B850EFC980A2DCC2D3BA41968D57CD3 = "RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3";
		internal const string RD1_87D16F8886AC28CAD0DC976267BFD644 = "RS.RD1_87D16F8886AC28CAD0DC976267BFD644";
		internal const string RD1_D4703C24E0F022F9ABE36FC93B3A7201 = "RS.RD1_D4703C24E0F022F9ABE36FC93B3A7201";
	}
	/// <summary>
	/// AttributeEntries.RD is "AttributeEntries.RD" while EPDF.RD is "EPDF.RD". The two short names
	/// match, but the keys differ.
	/// </summary>
	internal static class AttributeEntries {
		internal const string BE = "AttributeEntries.BE";
		internal const string BS = "AttributeEntries.BS";
		internal const string IC = "AttributeEntries.IC";
		internal const string RD = "AttributeEntries.RD";
	}
	/// <summary>
	/// Unlike every other table, a value here is the bare member name with no class prefix: kSHA256
	/// is "kSHA256" and kFf is "kFf", not "Entries.Ff". No other table has a value without a dot,
	/// so these still never equal a value from elsewhere.
	/// </summary>
	internal static class SignatureEntryNames {
		internal const string kAction = "kAction";
		internal const string kAddRevInfo = "kAddRevInfo";
		internal const string kAll = "kAll";
		internal const string kAppearanceFilter = "kAppearanceFilter";
		internal const string kAuto = "kAuto";
		internal const string kCert = "kCert";
		internal const string kData = "kData";
		internal const string kDigestMethod = "kDigestMethod";
		internal const string kDocMDP = "kDocMDP";
		internal const string kExclude = "kExclude";
		internal const string kFf = "kFf";
		internal const string kFieldMDP = "kFieldMDP";
		internal const string kFields = "kFields";
		internal const string kFilter = "kFilter";
		internal const string kIfSigned = "kIfSigned";
		internal const string kInclude = "kInclude";
		internal const string kLegalAttestation = "kLegalAttestation";
		/// <summary>
		/// "kLock" is a leading part of "kLockDocument", just as "kUR" is of "kUR3" and "kURL".
		/// Only whole-string equality keeps each such pair apart.
		/// </summary>
		internal const string kLock = "kLock";
		internal const string kLockDocument = "kLockDocument";
		internal const string kMD5 = "kMD5";
		internal const string kMDP = "kMDP";
		internal const string kP = "kP";
		internal const string kRIPEMD160 = "kRIPEMD160";
		internal const string kReasons = "kReasons";
		internal const string kSFLT = "kSFLT";
		internal const string kSHA1 = "kSHA1";
		internal const string kSHA256 = "kSHA256";
		internal const string kSHA384 = "kSHA384";
		internal const string kSHA512 = "kSHA512";
		internal const string kSV = "kSV";
		internal const string kSigRef = "kSigRef";
		internal const string kSubFilter = "kSubFilter";
		internal const string kTimeStamp = "kTimeStamp";
		internal const string kTransformMethod = "kTransformMethod";
		internal const string kTransformParams = "kTransformParams";
		internal const string kType = "kType";
		internal const string kUR = "kUR";
		internal const string kUR3 = "kUR3";
		internal const string kURL = "kURL";
		internal const string kV = "kV";
	}
	/// <summary>
	/// Each of the small enum-like tables from here on builds its values as the table name, a dot
	/// and the member name. SubtypeEnum.Linear, for example, is "SubtypeEnum.Linear".
	/// </summary>
	internal static class SubtypeEnum {
		internal const string Angular = "SubtypeEnum.Angular";
		internal const string EaseIn = "SubtypeEnum.EaseIn";
		internal const string EaseOut = "SubtypeEnum.EaseOut";
		internal const string Linear = "SubtypeEnum.Linear";
	}
	/// <summary>
	/// "TypeEnum.D3D" is a leading part of "TypeEnum.D3DMeasure", so the same exact-comparison rule
	/// applies to this pair.
	/// </summary>
	internal static class TypeEnum {
		internal const string D3D = "TypeEnum.D3D";
		internal const string D3DMeasure = "TypeEnum.D3DMeasure";
	}
	/// <summary>
	/// AfterActivationStateEnum and AfterDeactivationStateEnum are separate tables. Hidden and
	/// Shown here share no value with Restore below.
	/// </summary>
	internal static class AfterActivationStateEnum {
		internal const string Hidden = "AfterActivationStateEnum.Hidden";
		internal const string Shown = "AfterActivationStateEnum.Shown";
	}
	internal static class DeactivationStyleEnum {
		internal const string Fade = "DeactivationStyleEnum.Fade";
		/// <summary>
		/// DeactivationStyleEnum.Hyperlink uses a lower-case l, while
		/// ActivationStrengthEnum.HyperLink uses an upper-case L. The two values differ in table
		/// name and in case, and each is kept exactly as written.
		/// </summary>
		internal const string Hyperlink = "DeactivationStyleEnum.Hyperlink";
		/// <summary>
		/// None here is an ordinary string, "DeactivationStyleEnum.None", not null or empty, so it
		/// counts as a value like Fade and Hyperlink.
		/// </summary>
		internal const string None = "DeactivationStyleEnum.None";
	}
	internal static class ActivationStrengthEnum {
		internal const string Container = "ActivationStrengthEnum.Container";
		internal const string HyperLink = "ActivationStrengthEnum.HyperLink";
		internal const string Text = "ActivationStrengthEnum.Text";
	}
	/// <summary>
	/// The two members are distinct full strings, "NavigationStyleEnum.Unwindowed" and
	/// "NavigationStyleEnum.Windowed". Neither is a leading part of the other, because the table
	/// prefix comes first.
	/// </summary>
	internal static class NavigationStyleEnum {
		internal const string Unwindowed = "NavigationStyleEnum.Unwindowed";
		internal const string Windowed = "NavigationStyleEnum.Windowed";
	}
	internal static class AfterDeactivationStateEnum {
		internal const string Restore = "AfterDeactivationStateEnum.Restore";
	}
	/// <summary>
	/// This table breaks the class-name pattern: its values begin with "em." rather than
	/// "EntryNames.", so EntryNames.Font is "em.Font". Renaming the class changes none of its
	/// values, and a new member keeps the em. prefix to match the rest of this table.
	/// </summary>
	internal static class EntryNames {
		internal const string Animation = "em.Animation";
		internal const string ColorSpace = "em.ColorSpace";
		internal const string Condition = "em.Condition";
		internal const string Configuration = "em.Configuration";
		internal const string ExtGState = "em.ExtGState";
		internal const string Fields = "em.Fields";
		internal const string Flags = "em.Flags";
		internal const string Font = "em.Font";
		internal const string Pattern = "em.Pattern";
		internal const string PlayCount = "em.PlayCount";
		internal const string Presentation = "em.Presentation";
		internal const string ProcSet = "em.ProcSet";
		internal const string Properties = "em.Properties";
		internal const string S = "em.S";
		internal const string Scripts = "em.Scripts";
		internal const string Shading = "em.Shading";
		internal const string Speed = "em.Speed";
		internal const string Subtype = "em.Subtype";
		internal const string Type = "em.Type";
		internal const string View = "em.View";
		/// <summary>
		/// EntryNames.XObject is "em.XObject". As with every member here, the text after "em." is
		/// the member name unchanged, including its case.
		/// </summary>
		internal const string XObject = "em.XObject";
	}
}
