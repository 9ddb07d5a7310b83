/*
 * Tests the pool that runs PoolCalculator instances, both in this process and in a helper process,
 * and the BasicFormatter that carries requests and responses between them. In the formatter tests,
 * each writer and reader is made from one shared BasicFormatterCache created by SetNewCache. Every
 * message is closed with EndSerializedMessage before the stream is rewound and read back. Other
 * tests cover the folder guard, the licence checks, the thread throttle, delayed deletes handed to
 * the command shell, and the WebKit command line. The delete tests point ComSpec at a script that
 * records its arguments, then poll that log for up to 5 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Product;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The contract the pool hands out through Target. ProcessId lets a test see which process
	/// served a call.
	/// </summary>
	public interface IPoolCalculator
	{
		int Add(int a, int b);
		int ProcessId();
	}

	public sealed class PoolCalculator : IPoolCalculator
	{
		public int Add(int a, int b)
		{
			return a + b;
		}

		public int ProcessId()
		{
			// Returns the ID of whichever process runs the instance, so in a helper process it
			// differs from the test's own ID.
			return Environment.ProcessId;
		}
	}

	public class TaskGardenTests
	{
		// The pool is set up as the HTML engine pools set theirs up: a generated template, standard
		// streams, the instances in a helper process unless runIn says otherwise.
		static Pool<IPoolCalculator> NewPool(InstanceStartInfo info, RunIn runIn, int size)
		{
			// Overrides whatever RunIn and Communication the caller set, so only the other fields
			// of info come from the test.
			info.RunIn = runIn;
			info.Communication = InterProcessCommunication.StandardStreams;
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			return Pool<IPoolCalculator>.Create<PoolCalculator>(cache, info, new Template(), true, size);
		}

		// Started as the MSHtml engine starts its pool (DocAddMSHtml): a named template in a folder
		// to delete on exit, loaded by bytes, over the transport that NSettings.TaskGardenIPC picks.
		[Fact]
		public void HelperProcessRunsTheCallAndAKilledHelperIsReportedTerminated()
		{
			// Ties the test to standard streams, which is the transport the pool below uses.
			Assert.Equal(InterProcessCommunication.StandardStreams, NSettings.TaskGardenIPC);
			string folder = Path.Combine(Path.GetTempPath(), "tg-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// The folder is registered for delayed deletion when the helper exits. The test still
			// removes it afterwards.
			InstanceStartInfo info = new InstanceStartInfo { RunIn = RunIn.NewProcess, Communication = NSettings.TaskGardenIPC, FolderToDeleteOnExit = folder, MethodForDeleteOnExit = TerminationDeleteMethod.CommandLineDelay };
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			Template template = new Template(Path.Combine(folder, "helper.dll"), Platform.Current, Framework.Current, LoadingStrategy.LoadBytes);
			using (Pool<IPoolCalculator> pool = Pool<IPoolCalculator>.Create<PoolCalculator>(cache, info, template, true, 1)) {
				Assert.Equal(5, pool.Target.Add(2, 3));
				// The ID returned comes from the helper. Killing that process and waiting for it
				// to exit makes the next call meet a dead helper.
				using (Process helper = Process.GetProcessById(pool.Target.ProcessId())) {
					Assert.NotEqual(Environment.ProcessId, helper.Id);
					helper.Kill();
					helper.WaitForExit();
				}
				// A call after the kill must fail with RemoteProcessTerminatedException; an
				// exception of any other type fails the test.
				Assert.Throws<RemoteProcessTerminatedException>(() => pool.Target.Add(1, 1));
			}
			Directory.Delete(folder, true);
		}

		[Fact]
		public void HelperThatEndsOnStartIsReportedTerminated()
		{
			// CrashOnStart makes the instance end while starting, so the first call finds its
			// process gone.
			using (Pool<IPoolCalculator> pool = NewPool(new InstanceStartInfo { CrashOnStart = true }, RunIn.NewProcess, 1)) {
				Assert.Throws<RemoteProcessTerminatedException>(() => pool.Target.Add(1, 1));
			}
		}

		[Fact]
		public void PoolReusesIdleInstanceAndRecyclesIt()
		{
			using (Pool<IPoolCalculator> pool = NewPool(new InstanceStartInfo(), RunIn.CurrentProcess, 2)) {
				Assert.Equal(5, pool.Target.Add(2, 3));
				// The second call reuses the idle instance from the first. Only one of the two
				// slots is filled.
				Assert.Equal(7, pool.Target.Add(3, 4));
				Assert.Equal(2, pool.Size);
				Assert.Equal(1, pool.CountNonNull);
				// Recycling idle instances returns how many it recycled (1), which leaves no slot
				// filled.
				Assert.Equal(1, pool.RecycleInstances(InstanceStateCondition.Idle));
				Assert.Equal(0, pool.CountNonNull);
			}
		}

		[Fact]
		public void PoolRejectsOutOfRangeSettings()
		{
			using (Pool<IPoolCalculator> pool = NewPool(new InstanceStartInfo(), RunIn.CurrentProcess, 1)) {
				// A timeout of 0 is refused with ArgumentException. The other two settings throw
				// ArgumentOutOfRangeException for values outside their range.
				Assert.Throws<ArgumentException>(() => pool.Timeout = 0);
				Assert.Throws<ArgumentOutOfRangeException>(() => pool.IdleTimeLimit = 999);
				Assert.Throws<ArgumentOutOfRangeException>(() => pool.AutoRetryCount = -1);
			}
		}

		[Fact]
		public void FormatterCarriesRequestsAndResponsesAcrossOneStream()
		{
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			BasicFormatter writer = RpcWorker.NewFormatter(cache);
			BasicFormatter reader = RpcWorker.NewFormatter(cache);
			MemoryStream stream = new MemoryStream();
			writer.Serialize(stream, new RpcRequest { Protocol = RequestProtocol.EndCall, TicketNumber = 7, Cancelled = true, Args = new object[] { "a", 2 } });
			writer.EndSerializedMessage();
			// Two messages go into one stream, one after the other, each closed by its own
			// EndSerializedMessage.
			writer.Serialize(stream, RpcResponse.FromObject(new RpcServer.TicketData(5)));
			writer.EndSerializedMessage();
			stream.Position = 0;

			RpcRequest request = (RpcRequest)reader.Deserialize(stream);
			// The reader must close the first message before it can deserialize the second from
			// the same stream.
			reader.EndDeserializedMessage();
			RpcResponse response = (RpcResponse)reader.Deserialize(stream);
			Assert.Equal(RequestProtocol.EndCall, request.Protocol);
			Assert.Equal(7, request.TicketNumber);
			Assert.True(request.Cancelled);
			Assert.Equal(new object[] { "a", 2 }, request.Args);
			Assert.Equal(RpcStatus.Success, response.Status);
			Assert.Equal(5, ((RpcServer.TicketData)response.ReturnValue).Ticket);
		}

		[Fact]
		public void FormatterRefusesTypesNotMarkedSerializable()
		{
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			// PoolCalculator is not marked [Serializable], so serializing it is refused.
			Assert.ThrowsAny<SerializationException>(() => RpcWorker.NewFormatter(cache).Serialize(new MemoryStream(), new PoolCalculator()));
		}

		[Fact]
		public void FolderGuardLetsOnlyTheLastUserDeleteTheFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "tg-guard-" + Guid.NewGuid().ToString("N"));
			RpcFolderGuard first = new RpcFolderGuard();
			RpcFolderGuard second = new RpcFolderGuard();
			first.Start(folder);
			second.Start(folder);
			// Both guards have started on the same folder. The first one to end is not the last
			// user, so it may not delete.
			Assert.False(first.End());
			Assert.True(second.End());
			// A guard that was never started reports true when it ends.
			Assert.True(new RpcFolderGuard().End());
		}

		[Fact]
		public void LicenceCheckRefusesAbsentAndMadeUpLicences()
		{
			Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicense("not a licence"));
			// A failed install leaves no licence installed.
			Assert.Null(Settings.License);

			// A licence in the right form, signed with a key of its own making.
			byte[] licence = LicenseManager.Encode(new License("order", "someone", LicenseType.Standard, null), null);
			byte[] signature;
			using (RSA rsa = RSA.Create(2048)) {
				signature = rsa.SignData(licence, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
			}
			string text = Base64(w => { w.Write(SR.MagicId); w.Write(licence.Length); w.Write(licence); }) + SR.Pipe + Base64(w => { w.Write(signature.Length); w.Write(signature); });
			// The form is right but the signature comes from a fresh RSA key, so reading gives
			// null and installing throws.
			Assert.Null(LicenseManager.Instance.ReadLicenseString(text));
			Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicense(text));
		}

		[Fact]
		public void LicenceValidityFollowsTypeAndExpiry()
		{
			// A Standard licence with no expiry is valid. One given an expiry date is not, even
			// though the date lies in the future.
			Assert.True(LicenseManager.Instance.Validate(new License("o", "l", LicenseType.Standard, null)));
			Assert.False(LicenseManager.Instance.Validate(new License("o", "l", LicenseType.Standard, DateTime.Now.AddDays(1))));
			// A Trial licence fails whether its date has passed or it has none.
			Assert.False(LicenseManager.Instance.Validate(new License("o", "l", LicenseType.Trial, DateTime.Now.AddDays(-1))));
			Assert.False(LicenseManager.Instance.Validate(new License("o", "l", LicenseType.Trial, null)));
		}

		static string Base64(Action<BinaryWriter> write)
		{
			MemoryStream ms = new MemoryStream();
			// Disposing the writer flushes it before ToArray reads the bytes; MemoryStream still
			// allows ToArray after it is closed.
			using (BinaryWriter w = new BinaryWriter(ms)) {
				write(w);
			}
			return Convert.ToBase64String(ms.ToArray());
		}

		[Fact]
		public void ThrottleWorkersStopQuietlyWhenItIsDisposed()
		{
			ThreadPoolThrottle throttle = new ThreadPoolThrottle(2);
			int ran = 0;
			throttle.QueueUserWorkItem(_ => System.Threading.Interlocked.Increment(ref ran));
			// Waits up to 5 seconds for the throttle's wait handle before disposing it.
			Assert.True(throttle.WaitOne(5000, false));
			throttle.Dispose();
			// Idle workers look for work every 10 ms; one failing on the disposed throttle would end
			// the test process here.
			System.Threading.Thread.Sleep(200);
			Assert.Equal(1, ran);
		}

		static object RoundTrip(object graph)
		{
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			MemoryStream stream = new MemoryStream();
			// The writer and the reader are separate formatters over the same cache, so a round
			// trip shares no formatter state.
			BasicFormatter writer = RpcWorker.NewFormatter(cache);
			writer.Serialize(stream, graph);
			writer.EndSerializedMessage();
			stream.Position = 0;
			return RpcWorker.NewFormatter(cache).Deserialize(stream);
		}

		[Serializable]
		struct Size
		{
			public int Width, Height;
		}

		[Serializable]
		sealed class Frame
		{
			/// <summary>
			/// Frame holds a struct member and a reference to another Frame, so both kinds of
			/// member must survive a round trip.
			/// </summary>
			public Size Size;
			public Frame Inner;
		}

		[Fact]
		public void FormatterReadsStructAndSealedClassMembers()
		{
			Frame frame = (Frame)RoundTrip(new Frame { Size = new Size { Width = 3, Height = 4 }, Inner = new Frame() });
			Assert.Equal(4, frame.Size.Height);
			// The inner Frame comes back as an object of its own, with its default Size and a null
			// Inner.
			Assert.NotNull(frame.Inner);
		}

		[Fact]
		public void FormatterKeepsEnumValuesAndLongEnumArrays()
		{
			// 3000 four-byte values take more than one 8 KB read.
			RequestProtocol[] protocols = new RequestProtocol[3000];
			// Sets the last element so that a read cut short at a buffer boundary would show up as
			// a mismatch.
			protocols[2999] = RequestProtocol.Quit;
			object[] args = (object[])RoundTrip(new object[] { RequestProtocol.EndCall, protocols });
			Assert.Equal(RequestProtocol.EndCall, args[0]);
			Assert.Equal(protocols, args[1]);
		}

		[Fact]
		public void FormatterStartsAfreshAfterAFailedMessage()
		{
			BasicFormatterCache cache = null;
			BasicFormatterCache.SetNewCache(ref cache);
			BasicFormatter writer = RpcWorker.NewFormatter(cache);
			RpcRequest request = new RpcRequest { TicketNumber = 3 };
			// The message fails partway through, on PoolCalculator, after the request has already
			// been written.
			Assert.ThrowsAny<SerializationException>(() => writer.Serialize(new MemoryStream(), new object[] { request, new PoolCalculator() }));
			MemoryStream stream = new MemoryStream();
			// The same writer is used again, and the next message must serialize with nothing left
			// over from the failed one.
			writer.Serialize(stream, new object[] { request });
			writer.EndSerializedMessage();
			stream.Position = 0;
			Assert.Equal(3, ((RpcRequest)((object[])RpcWorker.NewFormatter(cache).Deserialize(stream))[0]).TicketNumber);
		}

		// The delete command goes to the command shell that ComSpec names; windir names the
		// Windows folder, as on Windows. The shell here is a script that writes down its arguments.
		[Fact]
		public void DeleteWithDelayHandsTheDeleteToTheCommandShell()
		{
			string folder = Path.Combine(Path.GetTempPath(), "tg-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "old.tmp");
			File.WriteAllText(file, "");
			string shell = Path.Combine(folder, "shell.sh");
			string log = Path.Combine(folder, "shell.log");
			File.WriteAllText(shell, "#!/bin/sh\necho \"$@\" >> \"" + log + "\"\n");
			File.SetUnixFileMode(shell, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			string comSpec = Environment.GetEnvironmentVariable("ComSpec");
			string windir = Environment.GetEnvironmentVariable("windir");
			// Both variables are replaced only around the DeleteWithDelay call and restored in
			// finally, even if it throws.
			Environment.SetEnvironmentVariable("ComSpec", shell);
			Environment.SetEnvironmentVariable("windir", folder);
			try {
				WebAlvetor.TaskGarden.Windows.FileDeleter.DeleteWithDelay(file, 1);
			} finally {
				Environment.SetEnvironmentVariable("ComSpec", comSpec);
				Environment.SetEnvironmentVariable("windir", windir);
			}
			// The shell runs after a delay, so this polls up to 50 times, 100 ms apart (5 seconds
			// in all), for the del line to appear in the log.
			for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("del /q " + file)); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Contains("del /q " + file, File.ReadAllText(log));
			Directory.Delete(folder, true);
		}

		// A folder is moved to a new name beside it before it is removed, so the move names the
		// new place in full, whatever folder the shell starts in.
		[Fact]
		public void DeleteWithDelayMovesAFolderBesideItselfBeforeRemovingIt()
		{
			string folder = Path.Combine(Path.GetTempPath(), "tg-" + Guid.NewGuid().ToString("N"));
			string old = Path.Combine(folder, "old");
			Directory.CreateDirectory(old);
			string shell = Path.Combine(folder, "shell.sh");
			string log = Path.Combine(folder, "shell.log");
			File.WriteAllText(shell, "#!/bin/sh\necho \"$@\" >> \"" + log + "\"\n");
			File.SetUnixFileMode(shell, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			string comSpec = Environment.GetEnvironmentVariable("ComSpec");
			Environment.SetEnvironmentVariable("ComSpec", shell);
			try {
				WebAlvetor.TaskGarden.Windows.FileDeleter.DeleteWithDelay(old, 1);
			} finally {
				Environment.SetEnvironmentVariable("ComSpec", comSpec);
			}
			// The expected move names the parent folder with a trailing separator as the target.
			string moved = "move " + old + " " + folder + Path.DirectorySeparatorChar;
			for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("rd /s /q")); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Contains(moved, File.ReadAllText(log));
			Directory.Delete(folder, true);
		}

		// The load error option takes a value; without one the next option would be read as it.
		[Fact]
		public void AWebKitCommandLineGivesTheLoadErrorOptionItsValue()
		{
			using (WebAlvetor.ABCpdf14.Doc doc = new WebAlvetor.ABCpdf14.Doc())
			{
				// The task is built from the options of a fresh Doc, and its command line is read
				// without starting anything.
				var task = new WebAlvetor.ABCpdf14.Internal.WebKit.WebKitTask(doc.HtmlOptions.mOptions, 0, null, "fshield.log");
				task.UrlOrFilepath = "http://localhost/";
				string args = task.GetCommandlineArgs();
				Assert.Contains(" --load-error-handling ignore", args);
				Assert.DoesNotContain("--load-error-handling --", args);
			}
		}
	}
}
