/*
 * Declares delegate types for sending one notification request with a project email template, and
 * for retrieving project email data and requests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;

namespace CymeVik.Business.Batch {
	public delegate void SendMessageDelegate(ProjectEmailTemplate template, NotificationRequest request);

	public delegate IDictionary RetrieveProjectEmailDataDelegate();

	public delegate IList RetrieveRequestDelegate();
}
