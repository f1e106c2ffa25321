/*
 * Criteria for searching the email log (a date range, a status and a username), together with the
 * list of emails the search returns.
 */
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Core.Mvc.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models.EmailLog
{
    public class EmailLogSearchModel
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public EmailStatus Status { get; set; }
        public string Username { get; set; }


        public IList<Email> Emails { get; set; }

        /// <summary>
        /// FromDate starts as today's local date with a midnight time, while ToDate stays null.
        /// </summary>
        public EmailLogSearchModel()
        {
            FromDate = DateTime.Today;
        }
    }
}
