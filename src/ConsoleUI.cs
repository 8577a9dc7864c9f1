using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace renvedex
{
	/// <summary>
	/// Console interface. It implements user interface to be driven from console.
	/// </summary>
    /// Note that it depends on Win32 console so that it should be
    /// compiled in 'Win32 Windows Application' mode.
	class ConsoleUI: ILog
	{
		/// <summary>
		/// The Console class doesn't work correctly when I run it from C#-GUI. A console window
		/// is displayed for a brief moment, then closed.
		///See
		/// http://stackoverflow.com/questions/9763555/allocconsole-in-a-non-console-app-blocks-later-writeline
		/// http://stackoverflow.com/questions/3163354/redirect-file-output-from-c-sharp-win-forms-as-console-application
		/// </summary>
        [DllImport("kernel32", SetLastError=true)]
        private static extern bool AllocConsole();
       
        /// <summary>
        /// Deallocate console.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern public  bool FreeConsole();

        /// <summary>
        /// Value to attach console to process.
        /// </summary>
        const uint ATTACH_PARENT_PROCESS = unchecked((uint)-1);

        /// <summary>
        /// Error code when console already allocated.
        /// </summary>
        const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Alocate console.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(uint dwProcessId);

        /// <summary>
        /// Static so the ProcessExit handler, which is also static, can shut down the same GDI+
        /// session.
        /// </summary>
        static IntPtr gdipToken = IntPtr.Zero;

        /// <summary>
        /// Initializes console.
        /// </summary>
        /// <returns></returns>
		private static bool AllocateConsole()
		{
			// Only an attach failure with ERROR_ACCESS_DENIED leads to allocating a new console;
			// every other outcome, including a failed attach with another error, returns true.
			if (!AttachConsole(ATTACH_PARENT_PROCESS) && Marshal.GetLastWin32Error() == ERROR_ACCESS_DENIED)
			{
				if (!AllocConsole())
				{
					return false;
				}

                return true;
			}

			return true;
		}

        /// <summary>
        /// It processes configuration options.
        /// </summary>
        /// <param name="state">Configuration options.</param>
        public void Run(WizardState state)
        {
            LinePrinter printer = new LinePrinter( (msg)=>{ Console.WriteLine(msg); } );
			printer.ShowWelcomeAndSettings( state );
             
			Console.WriteLine("Validating conversion settings...");
                        
            // Validation runs before GDI+ is started, so invalid settings return with nothing to
            // clean up.
            ValidatorStateData val = new ValidatorStateData( state.PersistState.StateData );
   				
            bool isValid = val.Validate(printer);

            if (!isValid)
            {
                Console.WriteLine("Conversion settings contains invalid data (see errors above). Please run wizard to correct settings.");
                return;
            }

            Console.WriteLine("Conversion settings are valid.");

			// Gdiplus startup output, which we store so that it would not get garbage collected before our cleanup code is called.
			StartupOutput gdipOutput;
			StartupInput gdipStartupInput = StartupInput.GetDefaultStartupInput();
			// A nonzero status means GDI+ did not start, so the method returns before any cleanup
			// is hooked.
			int status = GdiplusStartup(out gdipToken, ref gdipStartupInput, out gdipOutput);
            if (status != 0)
            {
                Console.WriteLine("Failed to initialize GDI+");
                return;
            }

			// Hook the cleanup code up to the AppDomain's ProcessExit event.., as Application.Exit is not called
			AppDomain.CurrentDomain.ProcessExit += new EventHandler(Cleanup_Gdiplus);

            BatchProcessor batchProc = new BatchProcessor();

            batchProc.OverallFinished += new BatchProcessor.OverallFinishedHandler(batchProc_OverallFinished);
            batchProc.OverallStarted += new BatchProcessor.OverallStartedHandler(batchProc_OverallStarted);
            batchProc.PageProcessingStarted += new BatchProcessor.PageProcessingStartedHandler(batchProc_PageProcessingStarted);

            // Created before ConvertAllPages because OverallFinished can be raised on the worker
            // thread before this method reaches WaitOne.
            _completeEvent = new ManualResetEvent(false);

            // No sync control is given, and the console waits on _completeEvent instead of running
            // a message loop.
            batchProc.ConvertAllPages(state.PersistState.StateData, null, this);
            // Blocks until OverallFinished, which the processor raises on success, on failure and
            // on Stop alike.
            _completeEvent.WaitOne();
            Console.WriteLine("Completed.");
        }

        private ManualResetEvent _completeEvent;

        private void batchProc_PageProcessingStarted(string pageFilename)
        {
            Console.WriteLine("Processing: " + pageFilename);
        }

        private void batchProc_OverallStarted()
        {
            Console.WriteLine("Conversion started at " + DateTime.Now.ToString());
        }

        private void batchProc_OverallFinished()
        {
            Console.WriteLine("Conversion finished at at " + DateTime.Now.ToString());
            // Releases the wait in Run; this is the only place the event is set.
            _completeEvent.Set();
        }

        public void ReportException(Exception ex)
        {
            Console.WriteLine(Utils.FormatExceptionForLog(ex));
        }

        public void ReportMessage(string msg)
        {
            Console.WriteLine(Utils.FormatMessageForLog(msg));
        }

		/// <summary>
		/// Shutdown back code.
		/// </summary>
		private static void Cleanup_Gdiplus(Object sender, EventArgs e)
		{
			// The token stays zero unless GdiplusStartup has run.
			if (gdipToken != IntPtr.Zero)
				GdiplusShutdown(gdipToken);
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct StartupInput
		{
			/// <summary>
			/// Field order and sizes follow the native GdiplusStartupInput, and the version must be
			/// 1.
			/// </summary>
			public int GdiplusVersion;
			public IntPtr DebugEventCallback;
			/// <summary>
			/// bool marshals as a 4-byte BOOL by default, which matches the native fields.
			/// </summary>
			public bool SuppressBackgroundThread;
			public bool SuppressExternalCodecs;

			public static StartupInput GetDefaultStartupInput()
			{
				StartupInput result = new StartupInput();
				result.GdiplusVersion = 1;
				// False lets GDI+ run its own background thread, so the Hook and Unhook outputs
				// are not needed.
				result.SuppressBackgroundThread = false;
				result.SuppressExternalCodecs = false;
				return result;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct StartupOutput
		{
			/// <summary>
			/// These are filled only when the background thread is suppressed.
			/// </summary>
			public IntPtr Hook;
			public IntPtr Unhook;
		}

		[DllImport("gdiplus.dll", CallingConvention = CallingConvention.StdCall, SetLastError = false, ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern int GdiplusStartup(out IntPtr token,
																		  ref StartupInput input,
																		  out StartupOutput output);

		[DllImport("gdiplus.dll", CallingConvention = CallingConvention.StdCall, SetLastError = false, ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern int GdiplusShutdown(IntPtr token);
	}
}
