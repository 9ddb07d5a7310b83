/*
 * Defines the two request messages that Client writes to the pipe and Server reads back.
 * LaunchInfo controls its own serialization so that the SecureString password is turned into a
 * string by Utils.SerializeSecure and rebuilt by Utils.DeserializeSecure on the receiving side.
 * ProcessOperatonInfo uses default serialization and carries a process id and the operation to run
 * on it.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden.Launcher
{
	[Serializable()]
	internal sealed class LaunchInfo : ISerializable
	{
		public string UserName;
		public string Domain;
		/// <summary>
		/// The server disposes this after each launch attempt, whether or not it succeeds.
		/// </summary>
		public System.Security.SecureString Password;
		public bool LoadUserProfile;
		public string FileName;
		public string Args;
		public string WorkingDir;

		public LaunchInfo( string userName, string domain, System.Security.SecureString password, bool loadUserProfile, string fileName, string args, string workingDir )
		{
			UserName = userName;
			Domain = domain;
			Password = password;
			LoadUserProfile = loadUserProfile;
			FileName = fileName;
			Args = args;
			WorkingDir = workingDir;
		}

		/// <summary>
		/// The key names read here must match those written in GetObjectData, or deserialization
		/// will fail on the server side.
		/// </summary>
		internal LaunchInfo( SerializationInfo info, StreamingContext context )
		{
			UserName = info.GetString( "UserName" );
			Domain = info.GetString( "Domain" );
			Password = Utils.DeserializeSecure( info.GetString( "SecurePassword" ) );
			LoadUserProfile = info.GetBoolean( "LoadUserProfile" );
			FileName = info.GetString( "FileName" );
			Args = info.GetString( "Args" );
			WorkingDir = info.GetString( "WorkingDir" );
		}

		[System.Security.SecurityCritical]
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AddValue( "UserName", UserName );
			info.AddValue( "Domain", Domain );
			// The password is stored under "SecurePassword" as the string Utils.SerializeSecure
			// returns, not as the SecureString itself.
			info.AddValue( "SecurePassword", Utils.SerializeSecure( Password ) );
			info.AddValue( "LoadUserProfile", LoadUserProfile );
			info.AddValue( "FileName", FileName );
			info.AddValue( "Args", Args );
			info.AddValue( "WorkingDir", WorkingDir );
		}
	}

	[Serializable()]
	internal sealed class ProcessOperatonInfo
	{
		/// <summary>
		/// The server acts only on ids it recorded when it launched them.
		/// </summary>
		public int ProcessId;
		public ProcessOperaton Operaton;
		public ProcessOperatonInfo( int pid ) { ProcessId = pid; }
	}
}
