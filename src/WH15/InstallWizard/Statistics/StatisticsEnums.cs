/*
 * Enumerations for installer statistics: finish status, wizard step reached, platform update
 * decision, installer source, installation outcome and the user's stated install reason. Values
 * are explicit except in PlatformInstallationSource, whose members take 0 to 2 by position.
 */
namespace WH15.InstallWizard.Statistics
{
	public enum InstallStatus
	{
		NotFinished = 0,
		Finished = 1
	}

	public enum WizzardProcess
	{
		Welcome = 0,
		License = 1,
		SelectGroupConfType = 2,
		SelectProductConfType = 3,
		SelectProductType = 4,
		SelectWorkScheme = 5,
		MSPlatformDownloading = 6,
		MSPlatformInstallation = 7,
		Finish = 8
	}

	public enum PlatformUpdate
	{
		NOT_SELECTED = 0,
		NO_NEED = 1,
		FIRST_INSTALL = 2,
		USER_ACCEPTED = 3,
		USER_REJECTED = 4,
		UPDATE_REQUIRED = 5
	}

	public enum PlatformInstallationSource
	{
		WEB,
		RESOURCES,
		None,
	}

	public enum PlatformInstallationStatus
	{
		Installed = 0,
		Updated = 1,
		NotChanged = 2,
		InstallationFailed = 3,
		UpdateFailed = 4
	}

	public enum UserQuizInstallationReason
	{
		None = 0,
		AlreadyHaveTSD = 1,
		PlanningOnBuyTSD = 2,
		UsingSmartphone = 3,
		JustLearning = 4
	}
}
