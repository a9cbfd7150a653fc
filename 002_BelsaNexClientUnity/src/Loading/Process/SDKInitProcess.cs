/*
 * Walks the step list with index as a cursor. ExecuteNext starts the next non-null step and
 * returns, and that step's complete or aborted event calls back into ExecuteNext, so steps run one
 * at a time even when they finish later. current holds the running step. Detach unsubscribes it
 * before anything else runs, so its later events cannot move the cursor again.
 */
using System.Collections.Generic;

namespace BelsaNex.ClientUnity.Loading.Process
{
	/// <summary>
	/// Runs the SDK init steps that the game information lists, one after another. A step that
	/// aborts critically aborts the loading; any other failed step is skipped.
	/// </summary>
	public class SDKInitProcess : AbstractLoadingProcess
	{
		private LoadingStateData state;
		private List<ISDKInitProcess> processes;
		private int index;
		private ISDKInitProcess current;

		public override void Execute(LoadingStateData state)
		{
			this.state = state;
			ISDKInitProcessProvider provider =
				state.loadingManager.GetGameManager().GetGameInformationProvider() as ISDKInitProcessProvider;
			// Without a provider the list is null, and ExecuteNext completes at once.
			processes = provider != null ? provider.GetSDKInitProcesses() : null;
			index = 0;
			ExecuteNext();
		}

		private void ExecuteNext()
		{
			while (processes != null && index < processes.Count)
			{
				// index moves on before Execute, so a step that completes synchronously re-enters
				// ExecuteNext at the following step.
				ISDKInitProcess next = processes[index++];
				if (next == null)
				{
					continue;
				}

				current = next;
				next.LoadingComplete += OnStepComplete;
				next.LoadingAborted += OnStepAborted;
				next.Execute(state);
				return;
			}

			Complete();
		}

		private ISDKInitProcess Detach()
		{
			ISDKInitProcess step = current;
			if (step != null)
			{
				step.LoadingComplete -= OnStepComplete;
				step.LoadingAborted -= OnStepAborted;
				current = null;
			}

			return step;
		}

		private void OnStepComplete(object result)
		{
			Detach();
			ExecuteNext();
		}

		private void OnStepAborted(bool critical)
		{
			ISDKInitProcess step = Detach();
			if (critical)
			{
				Abort();
				return;
			}

			LogUtils.LogWarning("SDK init failed, continuing: " + (step != null ? step.GetType().Name : "unknown"));
			ExecuteNext();
		}

		public override void Abort()
		{
			ISDKInitProcess step = Detach();
			if (step != null)
			{
				step.Abort();
			}

			base.Abort();
		}

		public override LoadingState GetState()
		{
			return LoadingState.SDKInit;
		}
	}
}
