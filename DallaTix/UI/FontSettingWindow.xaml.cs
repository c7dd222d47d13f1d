/*
 * Window for managing the fonts on a printer. It shows the printer's fonts in an observable list
 * next to the installed Windows fonts. It deletes a selected printer font, or adds one from a
 * chosen .ttf file or a Windows font, each through a printer task run by ProgressWindow. The
 * window is its own DataContext, so the XAML binds straight to PrinterFonts and WindowsFonts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DallaTix.PrinterOperator;
using DallaTix.Task;
using DallaTix.Font;
using Microsoft.Win32;

namespace DallaTix.UI
{
    /// <summary>
    /// Interaction logic for FontSettingWindow.xaml
    /// </summary>
    public partial class FontSettingWindow : Window
    {
        private IDevice _device;

        #region Properties

        /// <summary>
        /// Observable, so removing an item after a successful delete updates the bound list box.
        /// </summary>
        public ObservableCollection<PrinterFile> PrinterFonts { get; set; }

        public FontInformation[] WindowsFonts { get; set; }

        #endregion



        #region Constructors

        internal FontSettingWindow(IDevice device,
                                PrinterFile[] printerFonts,
                                FontInformation[] windowsFonts)
        {
            InitializeComponent();
            _device = device;
            // The array is copied into the collection, so later removals do not touch the caller's
            // array.
            PrinterFonts = new ObservableCollection<PrinterFile>(printerFonts);
            WindowsFonts = windowsFonts;
            this.DataContext = this;
        }

        #endregion

        #region Event handlers

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected there is nothing to delete.
            PrinterFile selectedFile = printerFontListBox.SelectedItem as PrinterFile;
            if (selectedFile == null)
            {
                return;
            }
            PrinterTask task = new DeletePrinterFontTask(_device, selectedFile);
            // The font leaves the list only if the task reports success, so the list does not drop
            // a font the printer still holds.
            if (ProgressWindow.ExecuteTask(this, task))
            {
                PrinterFonts.Remove(selectedFile);
            } 
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            // Only TrueType files can be picked.
            openFile.Filter = "Font Files|*.ttf";

            if (openFile.ShowDialog() == true)
            {
                AddFont(openFile.FileName);
            }
        }

        private void AddWindowsFontButton_Click(object sender, RoutedEventArgs e)
        {
            FontInformation selectedFontInfo = windowsFontListBox.SelectedItem as FontInformation;
            // With nothing selected there is no font to add.
            if (selectedFontInfo == null)
            {
                return;
            }
            AddFont(selectedFontInfo.FilePath);
        }

        /// <summary>
        /// Shared by both add buttons. The ExecuteTask result is not used and PrinterFonts is not
        /// changed here.
        /// </summary>
        private void AddFont(string fontFileName)
        {
            PrinterTask task = new AddPrinterFontTask(_device, fontFileName);
            ProgressWindow.ExecuteTask(this, task);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Each change was already sent to the printer by its own button, so OK only closes.
            Close();
        }

        #endregion
    }
}
