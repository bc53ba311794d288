/*
 * Builds a fixed-size About dialog that shows the type's name, its assembly version and a licence
 * status line. When no licence info is passed, it validates the type itself, at design time or at
 * run time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
    /// <summary>
    /// The About box: the product's name and version, and the state of its licence.
    /// </summary>
    class AboutForm : Form
    {
        internal AboutForm(Type type, LicenseInfo licInfo)
            : this(type, licInfo, false)
        {
        }

        internal AboutForm(Type type, LicenseInfo licInfo, bool designTime)
        {
            // Callers may pass null here. The designTime flag then picks which kind of validation
            // supplies the info.
            if (licInfo == null)
                licInfo = designTime ? ProviderInfo.ValidateDesigntime(type, null) : ProviderInfo.ValidateRuntime(type, null);

            Text = "About " + type.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 120);

            var label = new Label
            {
                Name = "Status",
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = type.Name + " " + type.Assembly.GetName().Version + Environment.NewLine + Environment.NewLine + GetStatusText(licInfo),
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(ok);
            // The single OK button both accepts and cancels, so Enter and Escape each close the
            // dialog with DialogResult.OK.
            AcceptButton = CancelButton = ok;
        }

        private static string GetStatusText(LicenseInfo licInfo)
        {
            if (licInfo.IsValid)
                return "Licensed.";
            int daysLeft = licInfo.EvaluationDaysLeft;
            // A negative day count is treated as expired even when IsExpired is false. For
            // example, -1 gives the expired text, while 0 gives "Evaluation version: 0 day(s)
            // left."
            if (licInfo.IsExpired || daysLeft < 0)
                return "The evaluation period has expired.";
            return string.Format("Evaluation version: {0} day(s) left.", daysLeft);
        }
    }
}
