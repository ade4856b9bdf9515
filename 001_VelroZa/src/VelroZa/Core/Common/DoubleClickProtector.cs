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

			// If the action throws, the reset below never runs and every later call is ignored.
			action();

			Task.Run(async () =>
			{
				await Task.Delay(1000);
				this.isExecuting = false;
			});
		}
	}
}
