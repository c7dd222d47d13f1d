using System;
using System.Threading;
using System.Windows;
using DallaTix.Task;
using log4net;

namespace DallaTix
{
    /// <summary>
    /// Small modal window shown while a task runs on a background thread.
    /// </summary>
    public partial class ProgressWindow : Window
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ProgressWindow));

        private CommonTask _task;
        private int _verticalOffset;
        private Exception _error;

        private ProgressWindow(CommonTask task, int verticalOffset)
        {
            InitializeComponent();
            _task = task;
            _verticalOffset = verticalOffset;
        }

        /// <summary>
        /// Runs the task with the window centred over the owner.
        /// </summary>
        internal static bool ExecuteTask(Window owner, CommonTask task)
        {
            return ExecuteTask(owner, task, 0);
        }

        /// <summary>
        /// Runs the task while the window is shown over the owner (or the screen when owner is
        /// null), shifted down by verticalOffset. Returns false, after showing the error, when
        /// Work threw.
        /// </summary>
        internal static bool ExecuteTask(Window owner, CommonTask task, int verticalOffset)
        {
            ProgressWindow window = new ProgressWindow(task, verticalOffset);
            window.Owner = owner;
            window.WindowStartupLocation = owner == null
                ? WindowStartupLocation.CenterScreen
                : WindowStartupLocation.CenterOwner;
            window.ShowDialog();

            if (window._error != null)
            {
                MessageBox.Show(window._error.Message, Properties.Resources.ERROR);
                return false;
            }
            return true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Top += _verticalOffset;
            Thread thread = new Thread(DoWork);
            thread.IsBackground = true;
            thread.Start();
        }

        private void DoWork()
        {
            try
            {
                _task.Work();
            }
            catch (Exception ex)
            {
                _log.Error("Task failed", ex);
                _error = ex;
            }
            // The window can only be closed on its own thread.
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
