using System;
using System.Threading.Tasks;

namespace VelroZa.Core.Common
{
	/// <summary>
	/// Ignores further calls for one second after an action starts.
	/// </summary>
	public class DoubleClickProtector
	{
		private bool isExecuting;

		public void Execute(Action action)
		{
			if (this.isExecuting)
			{
				return;
			}

			this.isExecuting = true;

			// The reset is scheduled even when the action throws, so later calls are not ignored.
			try
			{
				action();
			}
			finally
			{
				Task.Run(async () =>
				{
					await Task.Delay(1000);
					this.isExecuting = false;
				});
			}
		}
	}
}
