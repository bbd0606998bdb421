using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeBex.ViewModel;


namespace JaldeBex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Null when the DataContext is replaced by anything other than a MainViewModel, so callers
        /// must check before use.
        /// </summary>
        public MainViewModel ViewModel
        {
            get
            {
                return this.DataContext as MainViewModel;
            }
        }
        public MainWindow()
        {
            InitializeComponent();
            // The DataContext must be set before the handlers are wired, because ViewModel reads
            // it back and would be null otherwise.
            this.DataContext = new MainViewModel();

            if (ViewModel != null)
            {
                ViewModel.StatesRemoveConfirmEvent += OnStatesRemoveConfirmEvent;
                ViewModel.StatesRemoveErrorEvent += OnStatesRemoveErrorEvent;
                ViewModel.StatesRemoveStartEvent += OnStatesRemoveStartEvent;
                ViewModel.StatesRemoveEndEvent += OnStatesRemoveEndEvent;

            }


        }


        /// <summary>
        /// Returns true only for Yes, so closing the box counts as a refusal and nothing is
        /// uninstalled.
        /// </summary>
        private bool OnStatesRemoveConfirmEvent(string message)
        {
            MessageBoxResult confirmation = MessageBox.Show(message, "Confirmation", MessageBoxButton.YesNo);

            if (confirmation == MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnStatesRemoveErrorEvent(string error)
        {
            MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        private void OnStatesRemoveStartEvent()
        {
            this.Cursor = Cursors.Wait;
        }

        /// <summary>
        /// Runs after the uninstall loop has returned, so the wait cursor covers every msiexec call
        /// before Done is shown.
        /// </summary>
        private void OnStatesRemoveEndEvent()
        {
            this.Cursor = Cursors.Arrow;
            MessageBox.Show("Done !", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
