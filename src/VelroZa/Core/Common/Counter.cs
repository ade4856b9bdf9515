/*
 * Counts upward from a start value and stops at int.MaxValue instead of overflowing. Reset returns
 * it to zero, not to the start value.
 */
namespace VelroZa.Core.Common
{
	internal class Counter
	{
		private int counter;

		public Counter(int startValue)
		{
			this.counter = startValue;
		}

		public void Encrease()
		{
			if (this.counter != int.MaxValue)
			{
				this.counter++;
			}
		}

		public int GetCount()
		{
			return this.counter;
		}

		public void Reset()
		{
			this.counter = 0;
		}
	}
}
