using System.Collections.Generic;

namespace renvedex
{
	internal interface IOutputBuilder
	{
		void Build( IEnumerable<InfoPage> generatedPages, WizardPersistStateData _stateData );

		string DisplayName { get; }
		string FileToOpen { get; }
		string FileToOpenFileSize { get; }
	}
}
