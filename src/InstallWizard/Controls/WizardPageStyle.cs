using System.Drawing.Design;
using System.Windows.Forms;

using InstallWizard.Controls.Design;

namespace InstallWizard.Controls
{
	public enum WizardPageStyle
	{
		Standard,
		Welcome,
		Finish,
		Custom
	}
}
