using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using renvedex;
using Xunit;
using static ZebraDoc.Tests.TestSupport;

namespace ZebraDoc.Tests
{
    /// <summary>
    /// The start, the wizard's pages and steps 1 and 3
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void StartRefusesAndStoresTheKeyEnteredInTheTrialExpiredDialog()
        {
            string title = null;
            Timer dialogs = new Timer { Interval = 100 };
            dialogs.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    if (form is FrmEnterKey)
                    {
                        title = form.Text;
                        form.Controls["tbKey"].Text = "TEST-KEY";
                        ((Button)form.Controls["btnOK"]).PerformClick();
                    }
                    else
                    {
                        form.Close();   // "Thank your for registering"
                    }
                }
            };
            dialogs.Start();
            WizardState ws = new WizardState();
            dialogs.Stop();

            Assert.Equal("ZebraDoc DJVU converter - Trial period is expired", title);
            Assert.False(WizardState.IsRegistered());
            Assert.Null(ws.FormToShow);
            Assert.Equal("TEST-KEY", Registry.GetValue(@"HKEY_CURRENT_USER\Software\ZebraDoc DJVU converter\1.0", "Key", null));
        }

        [Fact]
        public void RegisterOnAPageStoresTheKeyAndEndsTheWizard()
        {
            WizardState ws = BehindLicenceCheck("");
            int pageClicks = 0;
            bool clicking = false;
            Timer user = new Timer { Interval = 100 };
            user.Tick += delegate
            {
                Form page = Get<Form>(ws, "_formToShow");
                FrmEnterKey key = Application.OpenForms.OfType<FrmEnterKey>().FirstOrDefault(f => f.Visible);
                Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != page && f != key);
                if (key != null)
                {
                    key.Controls["tbKey"].Text = "PAGE-KEY";
                    ((Button)key.Controls["btnOK"]).PerformClick();
                }
                else if (message != null)
                {
                    message.Close();   // "Thank your for registering"
                }
                else if (page != null && page.Visible && !clicking)
                {
                    // Register's dialogs run their own loops, outside this tick; Cancel ends a page that came back
                    clicking = true;
                    string button = pageClicks++ == 0 ? "btnRegister" : "btnCancel";
                    page.BeginInvoke((Action)delegate { ((Button)page.Controls[button]).PerformClick(); clicking = false; });
                }
            };
            user.Start();
            ws.RunApplication();
            user.Stop();

            Assert.Equal(1, pageClicks);
            Assert.Null(ws.FormToShow);
            Assert.Equal("PAGE-KEY", Registry.GetValue(@"HKEY_CURRENT_USER\Software\ZebraDoc DJVU converter\1.0", "Key", null));
        }

        [Fact]
        public void WizardMovesNextAndBackAndRestoresTheSettingsAtTheLastStep()
        {
            string[] settingsFiles = { Utils.MakeFileNameInStartupDir("conversion_settings.xml"), Utils.MakeFileNameInStartupDir("ui_settings.xml") };
            Array.ForEach(settingsFiles, File.Delete);
            string folder = NewFolder();
            string[] pages = WritePages(folder, 2);
            string output = Path.Combine(folder, "out");

            WizardState ws = BehindLicenceCheck("");
            Queue<Tuple<Type, string>> steps = new Queue<Tuple<Type, string>>(new[]
            {
                Tuple.Create(typeof(FrmPage1), "btnNext"),
                Tuple.Create(typeof(FrmPage2), "btnNext"),
                Tuple.Create(typeof(FrmPage3), "btnBack"),
                Tuple.Create(typeof(FrmPage2), "btnNext"),
                Tuple.Create(typeof(FrmPage3), "btnNext"),
                Tuple.Create(typeof(FrmPage4), "btnNext"),
                Tuple.Create(typeof(FrmPage5), "btnCancel"),
            });
            List<string> visited = new List<string>();
            Timer user = new Timer { Interval = 100 };
            user.Tick += delegate
            {
                Form page = Get<Form>(ws, "_formToShow");
                if (page == null || !page.Visible || steps.Count == 0 || steps.Peek().Item1 != page.GetType())
                    return;
                FrmPage2 step1 = page as FrmPage2;
                if (step1 != null && !step1.Files.Any())
                {
                    step1.Files = pages;
                    step1.SelectedFile = pages[0];
                }
                FrmPage4 step3 = page as FrmPage4;
                if (step3 != null)
                    step3.OutputFolder = output;
                if (!page.Controls["btnNext"].Enabled)
                    return;   // the page's values are validated, step 2 analyses its model page
                visited.Add(page.GetType().Name);
                ((Button)page.Controls[steps.Dequeue().Item2]).PerformClick();
            };
            user.Start();
            ws.RunApplication();
            user.Stop();

            Assert.Equal(new[] { "FrmPage1", "FrmPage2", "FrmPage3", "FrmPage2", "FrmPage3", "FrmPage4", "FrmPage5" }, visited);
            Assert.Null(ws.FormToShow);

            WizardState restarted = BehindLicenceCheck("");
            Call(restarted, "GotoStep", restarted.PersistState.StateUI.LastStep);
            Assert.Equal(pages, restarted.PersistState.StateData.Page2_PageImageFiles);
            Assert.Equal(output, restarted.PersistState.StateData.Page4_OutputFolder);
            using (Form last = restarted.FormToShow)
                Assert.IsType<FrmPage5>(last);
            Array.ForEach(settingsFiles, File.Delete);
        }

        [Fact]
        public void Step1ListsTheFolderImagesAndValidatesTheConversionInterval()
        {
            string folder = NewFolder();
            string[] pages = WritePages(folder, 3);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not an image");
            using (FrmPage2 page = new FrmPage2(BehindLicenceCheck(Path.Combine(folder, "settings.xml"))))
            {
                page.Show();
                Assert.False(page.ValidateData());   // no page images

                Get<TextBox>(page, "tbFolder").Text = folder;
                Assert.True(PumpUntil(() => page.Files.Count() == 3));
                Assert.Equal(pages, page.Files);
                Assert.True(page.ValidateData());

                page.SelectedFile = pages[2];
                Get<Button>(page, "btnSetStartProcessingFilename").PerformClick();
                page.SelectedFile = pages[0];
                Get<Button>(page, "btnSetFinishProcessingFilename").PerformClick();
                Assert.Equal(pages[2], page.StartProcessingPage);
                Assert.Equal(pages[0], page.FinishProcessingPage);
                Assert.False(page.ValidateData());   // END before START
                Assert.NotEqual("", Get<ErrorProvider>(page, "errConversionInterval").GetError(Get<GroupBox>(page, "grpConversionInterval")));

                page.FinishProcessingPage = pages[2];
                Assert.True(page.ValidateData());
            }
        }

        [Fact]
        public void Step3MarksAnOutputFolderThatCantBeCreatedAndPagesPerImageThatIsNotANumber()
        {
            string folder = NewFolder();
            string[] pages = WritePages(folder, 2);
            WizardState ws = BehindLicenceCheck(Path.Combine(folder, "settings.xml"));
            ws.PersistState.StateData.Page2_PageImageFiles = pages.ToList();
            using (FrmPage4 page = new FrmPage4(ws))
            {
                page.Show();
                page.StateLoaded(ws);
                ErrorProvider errors = Get<ErrorProvider>(page, "errorProvider");
                TextBox outputFolder = Get<TextBox>(page, "tbFolder");
                TextBox pagesPerImage = Get<TextBox>(page, "tbPrintedPagesPerImage");

                page.OutputFolder = "/proc/zebradoc-output";
                pagesPerImage.Text = "x";
                Assert.False(page.ValidateData());
                Assert.NotEqual("", errors.GetError(outputFolder));
                Assert.NotEqual("", errors.GetError(pagesPerImage));

                page.OutputFolder = Path.Combine(folder, "out");
                pagesPerImage.Text = "2";
                Assert.True(page.ValidateData());
                Assert.Equal("", errors.GetError(outputFolder));
                Assert.Equal("", errors.GetError(pagesPerImage));

                Get<ImageFilesPreview>(page, "ifpFilesPreview").SelectedFile = pages[1];
                Get<Button>(page, "btnContentSetFirstContentPageImage").PerformClick();
                Assert.Equal(pages[1], page.FirstContentPageImage);
            }
        }
    }
}
