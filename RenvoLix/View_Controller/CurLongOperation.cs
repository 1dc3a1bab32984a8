/*
 * Holds, through the static Current instance, one shared slot for the long operation in progress.
 */
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
	class CurLongOperation
	{
		private ILongOperation _LongOperation = null;

		public static readonly CurLongOperation Current = new CurLongOperation();

		public ILongOperation LongOperation
		{
			get
			{
				return _LongOperation;
			}
			set
			{
				_LongOperation = value;
			}
		}
	}
}
