/*
 * Carries a thread ID and an item ID, both set after the empty constructor.
 */
namespace JaltaRix.Classes.PushParams
{
	public class NewViewEventParam
	{
		public int ThreadID { get; set; }
		public int ItemID { get; set; }
        #region CONSTRUCTORS

        public NewViewEventParam()
		{
		}
		#endregion
	}
}
