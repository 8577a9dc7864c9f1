using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using renvedex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZebraDoc.Tests
{
    /// <summary>
    /// What the tests share: a WizardState behind the licence check, page images, private members, message pumping.
    /// </summary>
    static class TestSupport
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A WizardState as its constructor and initialisers leave it once the licence check has passed
        /// (the segment_dll stand-in always refuses, so the tests begin behind the check).
        /// </summary>
        public static WizardState BehindLicenceCheck(string settingsFile, bool commandPrompt = false)
        {
            WizardState ws = (WizardState)FormatterServices.GetUninitializedObject(typeof(WizardState));
            Set(ws, "_persistState", new WizardPersistState());
            Set(ws, "_validationTimer", new System.Windows.Forms.Timer());
            Set(ws, "_registrationInfo", "unregistered version");
            Set(ws, "_conversionSettingsFilename", settingsFile);
            Set(ws, "_commandPromt", commandPrompt);
            return ws;
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Private).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Private);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Private).Invoke(target, args);
        }

        /// <summary>
        /// Runs the message loop until done or the timeout
        /// </summary>
        public static bool PumpUntil(Func<bool> done, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zebradoc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public const int WordHeight = 12;

        /// <summary>
        /// Paragraphs (lines of word blocks each) of the page's two columns; the first column ends with a picture.
        /// </summary>
        public static readonly int[][] ColumnParagraphLines = { new[] { 4, 3 }, new[] { 5, 2 } };

        /// <summary>
        /// A 150 dpi page image of two columns of paragraphs of black word blocks and a picture; returns its word count.
        /// </summary>
        public static int WritePage(string file)
        {
            int words = 0;
            Random random = new Random(7);
            using (Bitmap bmp = new Bitmap(600, 800))
            {
                bmp.SetResolution(150, 150);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int column = 0; column < 2; column++)
                    {
                        int left = 30 + column * 290, y = 40;
                        foreach (int lines in ColumnParagraphLines[column])
                        {
                            for (int line = 0; line < lines; line++, y += WordHeight + 8)
                            {
                                int right = line == lines - 1 ? left + 130 : left + 250;
                                for (int x = left; x + 20 <= right; words++)
                                {
                                    int width = Math.Min(random.Next(20, 60), right - x);
                                    g.FillRectangle(Brushes.Black, x, y, width, WordHeight);
                                    x += width + 10;
                                }
                            }
                            y += 16;
                        }
                        if (column == 0)
                        {
                            using (Brush dark = new SolidBrush(Color.FromArgb(80, 80, 80)))
                                g.FillRectangle(dark, left, y + 10, 250, 150);
                            g.FillEllipse(Brushes.Black, left + 80, y + 40, 90, 90);
                        }
                    }
                }
                bmp.Save(file, ImageFormat.Png);
            }
            return words;
        }

        public static string[] WritePages(string folder, int count)
        {
            string[] pages = new string[count];
            for (int i = 0; i < count; i++)
            {
                pages[i] = Path.Combine(folder, "page" + (i + 1) + ".png");
                WritePage(pages[i]);
            }
            return pages;
        }

        /// <summary>
        /// The program reads its HTML templates from its own folder: the test host's here
        /// </summary>
        public static void ProgramFilesBesideHost()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (Path.GetFullPath(bin).TrimEnd('/') == Path.GetFullPath(Application.StartupPath).TrimEnd('/'))
                return;
            foreach (string file in Directory.GetFiles(bin, "*.html"))
                File.Copy(file, Utils.MakeFileNameInStartupDir(Path.GetFileName(file)), true);
            File.Copy(Path.Combine(bin, "main.css"), Utils.MakeFileNameInStartupDir("main.css"), true);
        }

        /// <summary>
        /// The DjVuLibre stand-in folder of the repository
        /// </summary>
        public static string DjvuLibreStubs()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string stubs = Path.Combine(dir.FullName, "stubs", "djvulibre");
                if (Directory.Exists(stubs))
                    return stubs;
            }
            throw new DirectoryNotFoundException("stubs/djvulibre");
        }
    }
}
