/*
 * Base for loading steps: subclasses implement Execute and GetState and finish by calling Complete
 * or Abort, which raise LoadingComplete or LoadingAborted. Retry reruns Execute with the given
 * state, and GetMaxRetries defaults to zero.
 */
namespace BelsaNex.ClientUnity.Loading.Process
{
	public abstract class AbstractLoadingProcess : ILoadingProcess, IRetryable<LoadingStateData>
	{
		public event LoadEventComplete LoadingComplete;
		public event LoadEventAborted LoadingAborted;

		protected AbstractLoadingProcess()
		{
		}

		public abstract void Execute(LoadingStateData state);

		public abstract LoadingState GetState();

		public virtual void Abort()
		{
			if (LoadingAborted != null)
			{
				LoadingAborted(false);
			}
		}

		protected virtual void Complete()
		{
			if (LoadingComplete != null)
			{
				LoadingComplete(null);
			}
		}

		protected virtual void Complete(object result)
		{
			if (LoadingComplete != null)
			{
				LoadingComplete(result);
			}
		}

		public virtual int GetMaxRetries()
		{
			return 0;
		}

		public void Retry(LoadingStateData state)
		{
			Execute(state);
		}
	}
}
