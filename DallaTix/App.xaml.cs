/*
 * Starts the app on a printer-selection window and tracks whether the UI is Chinese. The flag
 * starts from the installed UI culture. ChangeCulture switches the thread and resource cultures,
 * then swaps in a fresh window so its text is rebuilt under the new culture.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using DallaTix.Properties;
using System.Windows;

namespace DallaTix
{
    public class App : Application
    {
        public static bool ChineseLanguage { get; set; }

        public App()
        {
            if (CultureInfo.InstalledUICulture.Name.Contains("zh"))
            {
                ChineseLanguage = true;
            }
            else
            {
                ChineseLanguage = false;
            }
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            
            MainWindow = new SelectPrinterWindow();
            MainWindow.Show();
        }

        public static void ChangeCulture(CultureInfo newCulture)
        {
            Thread.CurrentThread.CurrentUICulture = newCulture;
            Thread.CurrentThread.CurrentCulture = newCulture;
            DallaTix.Properties.Resources.Culture = newCulture;
            // Only the exact name "zh-CN" sets the flag here, while the constructor accepts any
            // culture name containing "zh".
            if (newCulture.Name.Equals("zh-CN"))
            {
                ChineseLanguage = true;
            }
            else
            {
                ChineseLanguage = false;
            }

            Window previousWindow = Current.MainWindow;
            
            // The replacement is made MainWindow and shown before the old window closes, so a
            // window stays open throughout the swap.
            Current.MainWindow = new SelectPrinterWindow();
            Current.MainWindow.Show();
            previousWindow.Close();
        }

        [STAThreadAttribute()]
        [DebuggerNonUserCode()]
        public static void Main()
        { 
            App app = new App();
            app.Run();
        }
    }
}
