namespace brilarex.software
{
	// Параметры цикла измерений
	public static class c_constants
	{
		public const int cv_number_cicle = 3;
		public const int cv_number_measure = 4;
		public const int cv_number_measure_point = 65536;
		// период точки, 0,1 мкс (152,6 мкс)
		public const ushort cv_period_point = 1526;
		// замер: прибор меряет 65536 * 152,6 мкс = 10,0007 с; окно короче на 0,5 с (запас на таймер 10 мс и занятый поток окна),
		// чтобы данные, даже последнего замера, пришли после окна, в паузе после него
		public const double cv_time_measure_s = 9.5;
		public const double cv_time_measure_between_s = 5;
		public const double cv_time_cicle_between_s = 10;
		/// <summary>
		/// One cycle: 4 windows of 9.5 s and 3 pauses of 5 s give 53 s.
		/// </summary>
		public const double cv_time_cicle_s = cv_number_measure * cv_time_measure_s + (cv_number_measure - 1) * cv_time_measure_between_s;
		/// <summary>
		/// Whole run: 3 cycles of 53 s and 2 pauses of 10 s give 179 s.
		/// </summary>
		public const double cv_time_full_s = cv_number_cicle * cv_time_cicle_s + (cv_number_cicle - 1) * cv_time_cicle_between_s;
	}
}
