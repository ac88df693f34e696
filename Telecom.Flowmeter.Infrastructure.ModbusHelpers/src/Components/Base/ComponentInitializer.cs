/*
 * Runs a caller-supplied initialize routine in the background, stores its boolean result and
 * exposes CanVisualElementsBeActive for binding. A single-slot semaphore serializes initialization
 * against connection-change handling, and a cancellation token source lets a connection change
 * abandon an attempt still waiting for the lock. The constructor starts the first attempt; on a
 * connection change an initiated component refreshes its online properties and un-initializes if
 * the device went offline, while a not-yet-initiated one cancels the pending attempt and starts a
 * new one if online.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base
{
   public sealed class ComponentInitializer : BindableBase, IDisposable
   {
      #region Classes
      #endregion Classes

      #region Delegates
      /// <summary>
      /// Both receive the current token; Initialize's result becomes IsComponentInitiated, while
      /// UnInitialize's result is ignored.
      /// </summary>
      protected Func<CancellationToken, Task<bool>> Initialize, UnInitialize;
      #endregion Delegates

      #region Events
      #endregion Events

      #region Fiedls

      private bool _IsComponentInitiated;
      private bool _IsComponentInitiating;
      CancellationTokenSource _cancellationTokenSource;
      /// <summary>
      /// Initial and maximum count of one makes it a mutex that, unlike a Monitor lock, may be
      /// released on another thread after an await.
      /// </summary>
      private Semaphore ComponentInitializationLocker = new Semaphore(1, 1);

      #endregion Fiedls

      #region Properties

      public bool IsComponentInitiated
      {
         get => _IsComponentInitiated;
         private set
         {
            SetProperty(ref _IsComponentInitiated, value);
            RaisePropertyChanged(nameof(CanVisualElementsBeActive));
         }
      }
      public bool IsComponentInitiating
      {
         get => _IsComponentInitiating;
         set
         {
            SetProperty(ref _IsComponentInitiating, value);
            RaisePropertyChanged(nameof(CanVisualElementsBeActive));
         }
      }
      /// <summary>
      /// Only a live (OnLine) connection counts as online; any other connection type keeps visual
      /// elements inactive.
      /// </summary>
      public bool IsDeviceOnline => ModbusService.ConnectionType == ConnectionTypeEnum.OnLine;
      /// <summary>
      /// For example, initiated and online but with an attempt still running gives false until the
      /// finally block clears IsComponentInitiating.
      /// </summary>
      public bool CanVisualElementsBeActive => (IsComponentInitiated && !IsComponentInitiating && IsDeviceOnline);
      protected IModbus ModbusService { get; private set; }
      protected ILogger Logger { get; private set; }
      #endregion Properties

      #region Indexers

      #endregion Indexers

      #region Methods

      public ComponentInitializer(IModbus modbusService, ILogger logger, Func<CancellationToken, Task<bool>> initialize, Func<CancellationToken, Task<bool>> unInitialize)
      {
         if (modbusService == null) { throw new ArgumentNullException(nameof(modbusService)); }
         if (logger == null) { throw new ArgumentNullException(nameof(logger)); }
         ModbusService = modbusService;
         ModbusService.ConnectionChanged += ModbusService_ConnectionChanged;
         Logger = logger;
         Initialize = initialize;
         UnInitialize = unInitialize;
         
         _cancellationTokenSource = new CancellationTokenSource();
         // Not awaited: the constructor returns at once while the first attempt runs on the thread
         // pool.
         Init(_cancellationTokenSource.Token);
      }
      private async Task Init(CancellationToken cancellationToken)
      {
         await Task.Run(async () =>
         {
            try
            {
               ComponentInitializationLocker.WaitOne();
               // A token cancelled while this task waited for the lock means a connection change
               // replaced it, so it exits without initializing; finally still releases the lock.
               if (cancellationToken.IsCancellationRequested) { return; }
               IsComponentInitiating = true;
               if (IsComponentInitiated) { return; }
               IsComponentInitiated = await Initialize(cancellationToken);
            }
            catch (Exception ex)
            {
               Logger.Error(ex);
            }
            finally
            {
               IsComponentInitiating = false;
               ComponentInitializationLocker?.Release();
            }
         });
      }

      #region Events
      private async void ModbusService_ConnectionChanged(Telecom.Flowmeter.Services.Modbus.EventArgs.ConnectDeviceEventArg e)
      {
         try
         {
            if (ComponentInitializationLocker == null) { return; }
            ComponentInitializationLocker.WaitOne();
            if (IsComponentInitiated)
            {
               RaisePropertyChanged(nameof(IsDeviceOnline));
               RaisePropertyChanged(nameof(CanVisualElementsBeActive));
               if (!IsDeviceOnline)
               {
                  // UnInitialize runs while the lock is held, so no Init can start during
                  // teardown.
                  await UnInitialize(_cancellationTokenSource.Token);
                  IsComponentInitiated = false;
               }
               // Returning inside try still runs finally and skips the Init call below, so an
               // initiated component is not re-initialized here.
               return;
            }
            else
            {
               // Cancelling the old source stops any Init still queued on the lock; the new
               // source's token is the one the next Init receives.
               _cancellationTokenSource.Cancel();
               var disposeOldCTS = _cancellationTokenSource;
               _cancellationTokenSource = new CancellationTokenSource();
               disposeOldCTS.Dispose();
            }
         }
         finally
         {
            ComponentInitializationLocker?.Release();
         }
         // Called only after the lock is released, because Init takes the same lock.
         if (IsDeviceOnline) { await Init(_cancellationTokenSource.Token); }
      }
      #endregion Events
      public void Dispose()
      {
         ModbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            
         _cancellationTokenSource?.Cancel();
         _cancellationTokenSource?.Dispose();
         
         ComponentInitializationLocker?.Dispose();
         ComponentInitializationLocker = null;
      }
      #endregion Methods
   }
}
