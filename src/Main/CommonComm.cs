/*
 * Declares a DeviceComm field and an empty constructor that only chains to the base.
 */
using Main.Data;

namespace Main
{
	class CommonComm
	{
		private readonly DeviceComm comm;
		
		public CommonComm()
			: base()
		{
		}
	}
}
