/*
 * Registers a global handler for server error events and completes at once. The handler stays
 * registered after the task ends and logs a warning when the error code is ResultSessionNotFound.
 */
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;
using zaltanix;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskRestartOnSessionLost : Task
	{
		[Inject] private RestartManager               _restartManager = default;
		[Inject] private IMessageBusGlobalSubscriber  _messageBus     = default;

		protected override void DoStart()
		{
			// Unsubscribing first keeps a second run of this task from registering the same
			// handler twice.
			_messageBus.UnSubscribeFromGlobalBus<CallServerErrorEvent>( OnServerErrorEvent );
			_messageBus.SubscribeToGlobalBus<CallServerErrorEvent>( OnServerErrorEvent );
			Complete();
		}

		private void OnServerErrorEvent( IMessageBusEvent message )
		{
			CallServerErrorEvent errorEvent = (CallServerErrorEvent) message;
			if ( errorEvent.ErrorCode == ErrorCodes.ResultSessionNotFound )
			{
				DortanorLog.Warning( "RESTART-------OnServerErrorEvent----" );
			}
		}
	}
}
