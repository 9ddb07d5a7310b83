/*
 * Empty serializable class with only a public parameterless constructor.
 */
using System;

namespace WebAlvetor.TaskGarden.Core
{
	[Serializable]
	internal sealed class ParamInstance
	{
		public ParamInstance()
		{
		}
	}
}
