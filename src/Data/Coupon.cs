/*
 * JSON bodies for coupon redemption; NetWorkManager branches on detail and parses item as an
 * integer.
 */
using UnityEngine;

namespace Data
{
	class Req_Coupon
	{
		public string coupon;
		public string userId;
	}

	class Ack_Coupon
	{
		public bool success;
		public int detail;
		public string item;
	}
}
