/*
 * A measurement record whose id and time are fixed when it is built, while the comment and result
 * rows can be set afterwards.
 */
using System;

namespace brilarex.program
{
	// Запись архива измерений профиля
	public class c_archive_item
	{
		protected readonly int _id;
		protected readonly DateTime _time;

		public int id { get { return _id; } }
		public DateTime time { get { return _time; } }
		public string comment { get; set; }
		public int[][] result { get; set; }

		public c_archive_item(int id, DateTime time)
		{
			_id = id;
			_time = time;
		}
	}
}
