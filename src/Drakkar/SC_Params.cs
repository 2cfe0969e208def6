namespace Drakkar
{
	// Message arguments: the sender fills them before Get_Msg
	public class SC_Params
	{
		public float F1, F2, F3;
		public int P1, P2, P3;
		public object O1, O2, O3;
	}
}
