namespace brilarex.program.last
{
	// Интерфейс режима
	public interface i_mode
	{
		// Анализ спектра
		c_analize_mode mode_spectr { get; }
		// Тип дифференциального графа
		c_type_delta mode_delta { get; }
		// Норма холла
		double hall_norm { get; }
		// Дельта показателя частоты
		double freq_delt{ get; }
		// Масштаб весов
		c_weight_bound weight_bound { get; }
		// Триэтсовые весы
		bool with_weights { get; }
		// Размер окна
		int window_size { get; }
		// Тип окна
		c_window_mode window_mode { get; }
		// Параметр окна
		double window_param { get; }
		// Быстрый алгоритм
		bool is_fast { get; }
		// Порог графрама частот
		double treshold_delta { get; }
		// Симметричный порог графрама частот
		bool only_relative_in_semaphore { get; }
		// Дисперсия при расчётах частотных характеристик
		bool dispersion { get; }
		// Учёт возраста
		bool age_condition { get; }
	}
}
