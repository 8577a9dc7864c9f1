/*
 * Formats wizard output as plain text lines and passes each line to a delegate supplied by the
 * caller, so the caller decides where the text goes. ShowWelcomeAndSettings prints a dashed
 * banner, then the settings file name and every setting. ShowError prints one validation failure
 * as three labelled lines. Settings are printed by a nested visitor walked over the state data
 * twice: the first pass only measures the longest value name, and the second prints each name
 * padded to that width.
 */
using System;
using System.Text;
using System.IO;

namespace renvedex
{
	public class LinePrinter : IValidationLog
	{
		public delegate void WriteLineHandler(string msg);
		private WriteLineHandler _writeLineHandler;

		public LinePrinter(WriteLineHandler writeLineHandler)
		{
			_writeLineHandler = writeLineHandler;
		}

		// Prints
		// -----------------------
		// ZebraDoc DJVU converter
		// Version 1.1
		// -----------------------
		private void ShowWelcome()
		{
			string msg = string.Format("{0} {1}",
										"ZebraDoc",
										"DJVU converter");
			// The separator gets exactly one dash per character of msg, so a 23-character title
			// gets a 23-dash line above and below it.
			StringBuilder separator = new StringBuilder(msg.Length);
			for (int i = 0; i < msg.Length; ++i)
			{
				separator.Append('-');
			}

			string msgSeparator = separator.ToString();

			_writeLineHandler(msgSeparator);
			_writeLineHandler(msg);
			_writeLineHandler("Version 1.1");
			_writeLineHandler(msgSeparator);
		}

		// Prints the settings file name followed by every setting, for example:
        //
		// Settings file: settings-example.conf
		//
		// INPUT_DIRECTORY    : input
		// OUTPUT_DIRECTORY   : output

		private void ShowSettings(WizardState state)
		{
			_writeLineHandler("");
			_writeLineHandler("Settings file: " + state.ConvertionSettingsFilename);

			// Two passes are needed because the column width must be known before the first line
			// prints. The same instance keeps _maxLenght between passes, so only PrintMode is
			// switched.
			ConsolePrinter cntPrinter = new ConsolePrinter(_writeLineHandler, ConsolePrinter.Mode.CalcSize);
			state.PersistState.StateData.VisitValues(cntPrinter);
			cntPrinter.PrintMode = ConsolePrinter.Mode.Print;
			state.PersistState.StateData.VisitValues(cntPrinter);
		}

		public void ShowWelcomeAndSettings(WizardState state)
		{
			ShowWelcome();
			ShowSettings(state);
		}

		// Prints for example
		//
		// Value     : INPUT_DIRECTORY
		// Error     : Directory 'C:\convert\djvu' does not exist.
		// How to fix: Input directory must exist.
		public void ShowError(int valueId, string valueName, string error, string howToFix)
		{
			_writeLineHandler("");
			_writeLineHandler("Value     : " + valueName);
			_writeLineHandler("Error     : " + error);
			_writeLineHandler("How to fix: " + howToFix);
		}

		private class ConsolePrinter : IValuesVisitor
		{
			public enum Mode
			{
				CalcSize, Print
			};

			public Mode PrintMode = Mode.CalcSize;
			private int _maxLenght = 0;
			private WriteLineHandler _writeLineHandler;


			public ConsolePrinter(WriteLineHandler writeLineHandler, Mode mode)
			{
				_writeLineHandler = writeLineHandler;
				PrintMode = mode;
			}

			public void OnValue(string valueName, string value)
			{
				if( PrintMode == Mode.CalcSize )
				{
					if (valueName.Length > _maxLenght)
					{
						_maxLenght = valueName.Length;
					}
				}
				else
				{
					// For example, a _maxLenght of 16 builds "{0,-16} : {1}", which left-aligns
					// every name in a 16-character column. An empty value prints as "not
					// specified".
					string formatSetting = "{0,-" + _maxLenght.ToString() + "} : {1}";
					string msg = string.Format(formatSetting, 
												valueName, 
												value == "" ? "not specified" : value);
					_writeLineHandler(msg);
				}
			}

			public void OnValueSection(string sectionName)
			{
				// Section headings print nothing while measuring, and their names never count
				// toward the column width.
				if (PrintMode == Mode.CalcSize)
					return;

				_writeLineHandler("");
				_writeLineHandler(sectionName.ToUpper());
				_writeLineHandler("");
			}
		}
	}
}
