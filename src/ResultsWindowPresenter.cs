using System;
using System.Windows;
using Hitori.HitoriWebServiceProxy;

namespace Hitori
{
    public class ResultsWindowPresenter
    {
        public delegate TransferingResultData[] LoadResultsDelegate(int period, int level);

        private ResultsWindow _form;
        /// <summary>
        /// The newest request's delegate. An older request that ends after it leaves the list and
        /// the waiting state to it.
        /// </summary>
        private volatile object _lastRequest;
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
            LoadResultsDelegate loadInvoker = new LoadResultsDelegate(LoadAsync);
            _lastRequest = loadInvoker;
            // Shown before the request starts, so a quick answer cannot hide it first.
            _form.SetWaitingState(true);
            // LoadAsyncCallback is the AsyncCallback for the BeginInvoke method  
            loadInvoker.BeginInvoke(period, level, new AsyncCallback(LoadAsyncCallback), loadInvoker);
        }

        private TransferingResultData[] LoadAsync(int period, int level)
        {
            return HitoriWebServiceSoapClient.Instance.GetResults(period, level);
        }

        /// <summary>
        /// Runs on the pool thread. EndInvoke rethrows any exception from GetResults, and the catch
        /// turns it into a message box. The waiting state is cleared first, so it also ends when
        /// the call fails. Only the newest request touches the window.
        /// </summary>
        private void LoadAsyncCallback(IAsyncResult ar)
        {
            bool isLast = ar.AsyncState == _lastRequest;
            try
            {
                if (isLast) _form.SetWaitingState(false);
                // get the delegate  
                LoadResultsDelegate loadInvoker = (LoadResultsDelegate)ar.AsyncState;
                TransferingResultData[] res = loadInvoker.EndInvoke(ar);
                if (isLast) _form.SetData(res);
            }
            catch
            {
                if (isLast) MessageBox.Show(Constants.GET_RESULTS_ERROR_TEXT, Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion
    }
}
