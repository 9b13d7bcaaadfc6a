using System;
using System.IO;
using System.Windows.Forms;
using iValidator.Core.Rules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iValidator.Core.Tests
{
    /// <summary>
    /// Does a host program's set-up once: title, settings in a temporary folder, the shipped rules.
    /// </summary>
    internal static class TestHost
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "iValidatorTests." + Guid.NewGuid());

        static TestHost()
        {
            clsApp.AppTitle = "iValidator Tests";
            clsAppSettings.Application_DataFolder = Dir;
            clsAppSettings.Initialize();
        }

        public static void Init() { }

        /// <summary>
        /// Runs act on the next dialog of type T once it shows, from the message loop that shows it.
        /// </summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            EventHandler h = null;
            h = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        Application.Idle -= h;
                        act((T)f);
                        return;
                    }
                }
            };
            Application.Idle += h;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
