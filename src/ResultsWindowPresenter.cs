using System;
using System.Windows;
using Hitori.HitoriWebServiceProxy;

namespace Hitori
{
    public class ResultsWindowPresenter
    {
        public delegate TransferingResultData[] D(int period, int level);

        private ResultsWindow _form;
        public ResultsWindow Form
        {
            get
            {
                return _form;
            }
            set
            {
                _form = value;
            }
        }

        #region Public methods
        internal void LoadData(int period, int level)
        {
            // GetResults runs on a thread-pool thread through the delegate's BeginInvoke. The
            // delegate is passed as state so the callback can call EndInvoke.
            D loadInvoker = new D(LoadAsync);
            // LoadAsyncCallback is the AsyncCallback for the BeginInvoke method  
            loadInvoker.BeginInvoke(period, level, new AsyncCallback(LoadAsyncCallback), loadInvoker);
            _form.SetWaitingState(true);
        }

        private TransferingResultData[] LoadAsync(int period, int level)
        {
            TransferingResultData[] data = HitoriWebServiceSoapClient.Instance.GetResults(period, level);
            return data;
        }

        /// <summary>
        /// Runs on the pool thread. EndInvoke rethrows any exception from GetResults, and the catch
        /// turns it into a message box. The waiting state is cleared first, so it also ends when
        /// the call fails.
        /// </summary>
        private void LoadAsyncCallback(IAsyncResult ar)
        {
            try
            {
                _form.SetWaitingState(false);
                // get the delegate  
                D loadInvoker = (D)ar.AsyncState;
                TransferingResultData[] res = loadInvoker.EndInvoke(ar);
                _form.SetData(res);
            }
            catch
            {
                MessageBox.Show(Constants.GET_RESULTS_ERROR_TEXT, Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion
    }
}
