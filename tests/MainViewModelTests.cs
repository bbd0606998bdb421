using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using JaldeBex.Model;
using JaldeBex.Utility;
using JaldeBex.ViewModel;
using Xunit;

// The tests set the process's environment and working directory, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldeBex.Tests
{
    /// <summary>
    /// Drives MainViewModel as the window does, with ProgramData pointed at a fresh folder and the
    /// msiexec stand-in of stubs/ first on PATH.
    /// </summary>
    public class MainViewModelTests : IDisposable
    {
        private const string Encrypted = "<cypher>AE</cypher>";
        private readonly string root = Directory.CreateTempSubdirectory("jaldebex").FullName;
        private readonly string previousDirectory = Directory.GetCurrentDirectory();

        public MainViewModelTests()
        {
            Environment.SetEnvironmentVariable("ProgramData", root);
            Directory.SetCurrentDirectory(root);
            string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "stubs"));
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(stubs + Path.PathSeparator))
            {
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
            }
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(root, true);
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        private static string ProductGuid(bool isBiz)
        {
            ProductGuidsHelper helper = new ProductGuidsHelper();
            return isBiz ? helper.GetBizProductGuids(false)["WinBizRelease"] : helper.GetPersonalProductGuids(false)["WinPerRelease"];
        }

        private string EntitlementFile(bool isBiz, string name)
        {
            return Path.Combine(root, "{" + ProductGuid(isBiz) + "}", "Entitlement", name + ".xml");
        }

        private void WriteEntitlement(bool isBiz, string name, string xml)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(EntitlementFile(isBiz, name)));
            File.WriteAllText(EntitlementFile(isBiz, name), xml);
        }

        private void InstallProduct(bool isBiz, string instDir)
        {
            string folder = Path.Combine(root, "{" + ProductGuid(isBiz) + "}");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ProductConfiguration.xml"),
                "<ProductConfiguration name=\"Deluxe\" version=\"24.0.1\"><INIFiles><INIFile name=\"perwin.ini\">" +
                "<FileEntry><Key>InstDir</Key><Value>" + instDir + "</Value></FileEntry>" +
                "<FileEntry><Key>FormPath1</Key><Value>" + instDir + "Forms</Value></FileEntry>" +
                "</INIFile></INIFiles></ProductConfiguration>");
        }

        private static Dictionary<string, bool> States(MainViewModel viewModel)
        {
            return viewModel.InstalledStates.Cast<InstalledState>().ToDictionary(s => s.State, s => s.IsError);
        }

        private static string[] MsiexecLines()
        {
            return File.Exists("msiexec.log") ? File.ReadAllLines("msiexec.log") : new string[0];
        }

        [Fact]
        public void StartShowsTheInstalledPersonalProduct()
        {
            InstallProduct(false, "/per/");
            WriteEntitlement(false, "tt_state_CA", Encrypted);
            WriteEntitlement(false, "tt_state_NY", "<Entitlement type=\"tt_state\" name=\"NY\"/>");
            WriteEntitlement(false, "tt_upgrade_Premier", Encrypted);

            MainViewModel viewModel = new MainViewModel();

            Assert.Equal("/per/", viewModel.InstallDir);
            Assert.Equal("/per/Forms", viewModel.FormsPath);
            Assert.Equal(new Dictionary<string, bool> { { "CA", false }, { "NY", true } }, States(viewModel));
            Assert.Equal(viewModel.Title.Split(' ')[0] + " Premier 2024", viewModel.CurrentProductTitle);
            Assert.Equal(42, viewModel.FormsetInfoList.Count);
            Assert.Same(viewModel.FormsetInfoList[0], viewModel.SelectedFormsetInfo);
            Assert.Contains("MainViewModel - Initialized", File.ReadAllText("CleanStateLog.txt"));
        }

        [Fact]
        public void StartWithoutTheProductStillFillsTheStates()
        {
            MainViewModel viewModel = new MainViewModel();

            Assert.Equal(string.Empty, viewModel.CurrentProductTitle);
            Assert.Empty(viewModel.InstalledStates);
            Assert.Equal("Alabama", viewModel.SelectedFormsetInfo.DisplayName);
        }

        [Fact]
        public void SwitchingToBusinessReloadsFromTheBusinessProduct()
        {
            InstallProduct(false, "/per/");
            WriteEntitlement(false, "tt_state_CA", Encrypted);
            InstallProduct(true, "/biz/");
            WriteEntitlement(true, "tt_state_TX", Encrypted);
            WriteEntitlement(true, "tt_upgrade_Deluxe", Encrypted);
            MainViewModel viewModel = new MainViewModel();

            viewModel.IsBizSKU = true;

            Assert.False(viewModel.IsPerSKU);
            Assert.Equal("/biz/", viewModel.InstallDir);
            Assert.Equal(new Dictionary<string, bool> { { "TX", false } }, States(viewModel));
            Assert.Equal(viewModel.Title.Split(' ')[0] + " Business 2024", viewModel.CurrentProductTitle);
            Assert.Equal("wcabpm", viewModel.FormsetInfoList.Single(f => f.MCT == "CA").FormsetId);
        }

        [Fact]
        public void RepairStateRewritesTheEntitlementInError()
        {
            InstallProduct(false, "/per/");
            WriteEntitlement(false, "tt_state_CA", Encrypted);
            WriteEntitlement(false, "tt_state_NY", "not xml");
            MainViewModel viewModel = new MainViewModel();
            viewModel.StatesRemoveConfirmEvent = message => true;

            viewModel.SelectedInstalledState = viewModel.InstalledStates.Cast<InstalledState>().Single(s => s.State == "CA");
            Assert.False(viewModel.RepairStateCommand.CanExecute(null));

            viewModel.SelectedInstalledState = viewModel.InstalledStates.Cast<InstalledState>().Single(s => s.State == "NY");
            Assert.True(viewModel.RepairStateCommand.CanExecute(null));
            viewModel.RepairStateCommand.Execute(null);

            XmlDocument repaired = new XmlDocument();
            repaired.Load(EntitlementFile(false, "tt_state_NY"));
            Assert.True(Encoder.IsEncrypted(repaired));
            Assert.Equal(new Dictionary<string, bool> { { "CA", false }, { "NY", false } }, States(viewModel));
        }

        [Fact]
        public void RemoveStateRunsMsiexecForTheComboStateOnYesOnly()
        {
            MainViewModel viewModel = new MainViewModel();
            int starts = 0, ends = 0;
            viewModel.StatesRemoveStartEvent = () => starts++;
            viewModel.StatesRemoveEndEvent = () => ends++;
            viewModel.SelectedFormsetInfo = viewModel.FormsetInfoList.Single(f => f.DisplayName == "California");

            viewModel.StatesRemoveConfirmEvent = message => false;
            viewModel.RemoveSingleState.Execute(viewModel.SelectedFormsetInfo);
            Assert.Empty(MsiexecLines());

            viewModel.StatesRemoveConfirmEvent = message => message.Contains("California");
            viewModel.RemoveSingleState.Execute(viewModel.SelectedFormsetInfo);

            string guid = new ProductGuidsHelper().GetPersonalProductGuids(true)["wcaper"];
            Assert.Equal(new[] { "/x {" + guid + "} /qn" }, MsiexecLines());
            Assert.Equal(1, starts);
            Assert.Equal(1, ends);
            Assert.Contains("Perform CA Removal", File.ReadAllText("CleanStateLog.txt"));
        }

        [Fact]
        public void RemoveAllStatesRunsMsiexecForEveryStateOfTheEdition()
        {
            MainViewModel viewModel = new MainViewModel();
            viewModel.IsBizSKU = true;
            viewModel.StatesRemoveConfirmEvent = message => true;

            viewModel.PerStatesRemoveCommand.Execute(null);

            IEnumerable<string> expected = new ProductGuidsHelper().GetBizProductGuids(true).Values.Select(g => "/x {" + g + "} /qn");
            Assert.Equal(expected.OrderBy(l => l), MsiexecLines().OrderBy(l => l));
            Assert.True(viewModel.IsPerStatesRemoveEnabled);
        }

        [Fact]
        public void RemovalsAreRefusedWhileTheHostProgramRuns()
        {
            MainViewModel viewModel = new MainViewModel();
            string hostName = viewModel.Title.Split(' ')[0];
            string host = Path.Combine(root, hostName);
            File.Copy("/bin/sleep", host);
            List<string> errors = new List<string>();
            viewModel.StatesRemoveErrorEvent = errors.Add;
            viewModel.StatesRemoveConfirmEvent = message => true;

            using (Process running = Process.Start(host, "60"))
            {
                try
                {
                    viewModel.RemoveSingleState.Execute(viewModel.SelectedFormsetInfo);
                    viewModel.PerStatesRemoveCommand.Execute(null);
                }
                finally
                {
                    // Kill only signals; waiting lets the process be reaped, so the next test
                    // no longer finds it running.
                    running.Kill();
                    running.WaitForExit();
                }
            }

            Assert.Equal(2, errors.Count);
            Assert.All(errors, e => Assert.Equal("Please Close All " + hostName + " and try again!", e));
            Assert.Empty(MsiexecLines());
        }
    }
}
