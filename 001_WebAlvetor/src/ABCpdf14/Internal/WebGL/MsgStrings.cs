namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Stand-in for the WebGL writer's message table, which is not part of the source: each message is its
	/// own key.
	/// </summary>
	internal static class MsgStrings
	{
		public const string BAD_SHADER_TYPE = "BAD_SHADER_TYPE";
		public const string BAD_SHADER_INDEX = "BAD_SHADER_INDEX";

		public static string GetString(string key) { return key; }
	}

	/// <summary>
	/// The percentage-closer filtering of the textured, lit shader with shadows: the shadow map is sampled
	/// PCF_DIM × PCF_DIM times around each point, from -PCF_HALF_FLOOR to PCF_HALF_FLOOR.
	/// </summary>
	internal static class TriangleSetShader_Texture_Light_PCF_Shadows
	{
		public const int PCF_DIM = 3;
		public const int PCF_HALF_FLOOR = PCF_DIM / 2;
	}
}
