/*
 * Backup and restore bodies keyed by uid; the backup's data is an encrypted Base64 string that
 * restore returns in detail.
 */
using UnityEngine;

namespace Data
{
	class Req_DataBackup
	{
		public string uid;
		public object data;
	}

	class Ack_DataBackup
	{
		public bool success;
		public int info;
		public string detail;
	}

	class Req_DataRestore
	{
		public string uid;
	}

	class Ack_DataRestore
	{
		public bool success;
		public int info;
		public string detail;
	}
}
