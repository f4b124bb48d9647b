/*
 * Lets a page ask for its device log to be loaded and keeps it from asking again while a load
 * runs. LoadCommand runs OnLoad, which only raises LoadRequestCommand; whoever handles that event
 * does the reading. Two informed objects, one for LoadStarted and one for LoadFinished, are
 * offered through InformedObjects, and informing them sets and clears the reading flag that
 * CanLoad checks.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A page that loads a device log: it asks for the load and follows the load's start and end.
    /// </summary>
    public abstract class LogManagerViewModel : ViewModelLocal, ICitizen, IObserver
    {
        private readonly CitizenId citizenId;
        private readonly ICommand loadCmd;
        private readonly IEnumerable<IInformedObject> infObjs;
        /// <summary>
        /// Set true when the LoadStarted object is informed and false when the LoadFinished one is;
        /// between the two, CanLoad returns false.
        /// </summary>
        private bool isReading;

        protected LogManagerViewModel(CitizenId citizenId)
        {
            this.citizenId = citizenId;
            this.loadCmd = new RelayCommand(OnLoad, CanLoad);

            var loadStartedInf = new InformedObject(ApplicationEventTypes.LoadStarted);
            loadStartedInf.Informed += (sender, args) => this.isReading = true;
            var loadFinishedInf = new InformedObject(ApplicationEventTypes.LoadFinished);
            loadFinishedInf.Informed += (sender, args) => this.isReading = false;
            // Only these two event types reach this page; an observer informing any other type
            // finds no matching object here.
            this.infObjs = new IInformedObject[] { loadStartedInf, loadFinishedInf };
        }

        public event LoadRequestCommandEventHandler LoadRequestCommand;

        public CitizenId CitizenId
        {
            get { return this.citizenId; }
        }

        public ICommand LoadCommand
        {
            get { return this.loadCmd; }
        }

        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return this.infObjs; }
        }

        /// <summary>
        /// Only subclasses set this; without them it stays false.
        /// </summary>
        public bool IsMonitoring { get; protected set; }

        protected bool IsReading
        {
            get { return this.isReading; }
        }

        protected virtual bool CanLoad()
        {
            return !IsReading;
        }

        /// <summary>
        /// Asks for the log to be loaded.
        /// </summary>
        protected virtual void OnLoad()
        {
            // Copying the delegate to a local keeps a handler removed after the null check from
            // leaving a null to invoke; with no handler the request is simply dropped.
            var loadRequestCommand = LoadRequestCommand;
            if (loadRequestCommand != null)
            {
                loadRequestCommand(new LoadRequestCommandEventArgs());
            }
        }
    }
}
