/*
 * Groups user and report-type pairs in Details with a start and end time; the constructor creates
 * Details, so it is empty rather than null until items are added.
 */
using System;
using System.Collections.Generic;

namespace MWS_Library
{
    public class CallParam
    {
        public List<Detail> Details { get; set; }
        public class Detail
        {
            public string UserId { get; set; }
            public string ReportType { get; set; }
        }

        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CallParam()
        {
            Details = new List<Detail>();
        }

    }

}
