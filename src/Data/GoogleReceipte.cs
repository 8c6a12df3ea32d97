/*
 * Request and reply shapes for purchase receipt checks: a store receipt with transaction id and
 * payload, a signed JSON payload, and an iOS receipt with user and price. The reply carries
 * success, detail and message, plus a nested Result whose fields are all strings.
 */
using UnityEngine;

namespace Data
{
	class Req_Receipte
	{
		public string Store;
		public string TransctionID;
		public string Payload;
	}

	class Req_Payload
	{
		public string json;
		public string signature; 
	}

	class Req_verifyiOSData
	{
		public string userId;
		public int price;
		public string receipt;
	}

	class Ack_Payload
	{
		public bool success;
		public int detail;
		public Result result = new Result();
		public string Message;

		public class Result
		{
			public string developerPayLoad;
			public string user_id;
			public string item_id;
			public string create_time;
			public string verify_time;
			public string order_id;
			public string product_id;
			public string completed;
		}
	}
}
