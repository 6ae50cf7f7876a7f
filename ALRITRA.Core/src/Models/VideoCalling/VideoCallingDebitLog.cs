/*
 * Row for TPVideoCallingDebitLog that holds, for one user and call channel, a Duration, the
 * MinutesDebited for it and when the debit happened. ItemID is kept out of SqlKata writes by
 * [Ignore].
 */
using SqlKata;
using System;
using ALRITRA.Core.Models.Calling;

namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoCallingDebitLog
    {
        public const string TableName = "TPVideoCallingDebitLog";

        [Ignore]
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string Channel { get; set; }
        public int Duration { get; set; }

        public int MinutesDebited { get; set; }

        public DateTime DebitedWhen { get; set; }

        public VideoCallingDebitLog()
        {

        }
    }
}
