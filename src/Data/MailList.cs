/*
 * Mail list, send and delete bodies exchanged by NetWorkManager: a paged list request by user, the
 * mails returned, and a send request naming sender and receiver.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	class MailList
	{
		public string userId;
		public int listCount;
		public int page;

	}

	class Rev_Mail
	{
		public string mailId;
		public string message;
		public string sender;
		public string confirmation;
		/// <summary>
		/// NetWorkManager parses this string with int.Parse and adds it to gold, so it must hold a
		/// whole number.
		/// </summary>
		public string item;
	}

	class Del_Mail
	{
		public string mailId;
	}

	class Rev_delMail
	{
		public bool success;
	}

	class Rev_mailList
	{
		public List<Rev_Mail> result = new List<Rev_Mail>();
	}

	class Item_info
	{
		public int type;
		public int grade;
		public int value;
	}

	class Send_MailList
	{
		public string senderName;
		public string reciverId;
		public string message;
		public string confirmation;
		/// <summary>
		/// Carries an already serialized JSON string, such as an Item_info written by
		/// requestSendMail, rather than a nested object.
		/// </summary>
		public string item;
	}

	class Rev_sendMail
	{
		public bool success;
	}
}
