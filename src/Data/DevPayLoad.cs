/*
 * Request and reply shapes for obtaining a payload string tied to a user, item id and price.
 */
using UnityEngine;

namespace Data
{
	class Req_DevPayLoad
	{
		public string userId;
		public int itemId;
		public int price;
	}

	class Ack_DevPayLoad
	{
		public string developerPayLoad;
		public long create_time;
	}
}
