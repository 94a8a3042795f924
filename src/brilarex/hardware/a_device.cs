using System;

namespace brilarex.hardware
{
    /// <summary>
    /// Enum members take values from their position, so reordering changes them. default(e_status)
    /// is request_exit (0), not none (3), so an unset status reads as an exit request.
    /// </summary>
    public static class a_device
    {
	#region Перечислителиы

	/// <summary>
	/// Список посылаемых устройству команд.
	/// </summary>
	public enum e_command : byte {
	    /// <summary>
	    /// Отсутствует.
	    /// </summary>
	    none,
	    /// <summary>
	    /// Выполнить измерение.
	    /// </summary>
	    measure,
	    /// <summary>
	    /// Отменить измерение.
	    /// </summary>
	    measure_cancel,
	    /// <summary>
	    /// Выполнить корректировку датчика.
	    /// </summary>
	    correct
	};
	/// <summary>
	/// Возможное состояние устройства.
	/// </summary>
	public enum e_status : byte {
	    /// <summary>
	    /// Выход из среды исполнения.
	    /// </summary>
	    request_exit,
	    /// <summary>
	    /// Запрос остановки менеждера.
	    /// </summary>
	    request_stop,
	    /// <summary>
	    /// Ожидание остановки менеждера видов деятельности.
	    /// </summary>
	    stoped,
	    /// <summary>
	    /// Среда не запущена.
	    /// </summary>
	    none,
	    /// <summary>
	    /// Подключение к устройству.
	    /// </summary>
	    connect,
	    /// <summary>
	    /// Отключение от устройства.
	    /// </summary>
	    disconnect,
	    /// <summary>
	    /// Ожидание связи с сервером.
	    /// </summary>
	    wait,
	    /// <summary>
	    /// Отправка данных.
	    /// </summary>
	    send,
	    /// <summary>
	    /// Приём данных.
	    /// </summary>
	    receive
	};

	#endregion

	#region Делегаты устройства

	/// <summary>
	/// Делегат события, передаёт данные о смене состояния устройства.
	/// </summary>
	/// <param name="sender">Объект - источник события.</param>
	/// <param name="e">Аргументы события.</param>
	public delegate	void	delegate_update_state(object sender, c_event_update_state_args e);
	/// <summary>
	/// Делегат события, передаёт данные о текущем стаусе приёма/передачи на устройство.
	/// </summary>
	/// <param name="sender">Объект - источник события.</param>
	/// <param name="e">Аргументы события.</param>
	public delegate	void	delegate_update_progress(object sender, c_event_update_progress_args e);
	/// <summary>
	/// Делегат события, передаёт данные о состоянии кнопки устройства.
	/// </summary>
	/// <param name="sender">Объект - источник события.</param>
	/// <param name="key">Состояние клавиши.</param>
	public delegate void delegate_update_key(object sender, bool key);

	/// <summary>
	/// Аргументы события, сопровождающего смену состояния устройства.
	/// </summary>
	public class		c_event_update_state_args
				    : EventArgs {
	    /// <summary>
	    /// These fields are set only in the constructor, so a handler cannot change the arguments
	    /// another handler sees.
	    /// </summary>
	    protected	e_status	_last_status;
	    protected	e_status	_new_status;

	    /// <summary>
	    /// Последнее состояние устройства.
	    /// </summary>
	    public e_status LastStatus {
		get {
		    return _last_status;
		}
	    }
	    /// <summary>
	    /// Новое состояние устройства.
	    /// </summary>
	    public e_status NewStatus {
		get {
		    return _new_status;
		}
	    }

	    /// <summary>
	    /// Конструктор.
	    /// </summary>
	    /// <param name="last_status">Последнее состояние устройства.</param>
	    /// <param name="new_status">Новое состояние устройства.</param>
	    public c_event_update_state_args(
		e_status last_status,
		e_status new_status) {

		_last_status	= last_status;
		_new_status	= new_status;
	    }
	};
	/// <summary>
	/// Аргументы события, сопровождающего процесс приёма/передачи данных на устройство.
	/// </summary>
	public class		c_event_update_progress_args
				    : EventArgs {
	    /// <summary>
	    /// Количество байт, требующее получить/передать.
	    /// </summary>
	    protected	int _receive_request;
	    /// <summary>
	    /// Количество байт для получения.
	    /// </summary>
	    protected	int _receive_length;

	    /// <summary>
	    /// Количество байт, требующее получить/передать.
	    /// </summary>
	    public int		receive_request {
		get {
		    return _receive_request;
		}
	    }
	    /// <summary>
	    /// Количество байт для приёма/передачи.
	    /// </summary>
	    public int		receive_length {
		get {
		    return _receive_length;
		}
	    }
	    /// <summary>
	    /// Прогресс приёма в процентации.
	    /// </summary>
	    public float	progress {
		// The result is a fraction from 0 to 1, not a percentage: 512 of 2048 bytes gives 0.25. A
		// zero request returns 0 because float division by zero would give NaN or Infinity. The
		// value is not clamped, so a length above the request gives more than 1.
		get {
		    if (_receive_request == 0)
			return 0;
		    else	
			return	(float)receive_length / receive_request;
		}
	    }

	    /// <summary>
	    /// Конструктор.
	    /// </summary>
	    /// <param name="receive_request">Требуемое количество байт для приёма/передачи.</param>
	    /// <param name="receive_length">Количество принятых байт.</param>
	    public c_event_update_progress_args(
		int receive_request,
		int receive_length) {

		// Both counts are stored as given, without checks, so negative values pass straight
		// through to progress.
		_receive_request	= receive_request;
		_receive_length		= receive_length;
	    }
	};

	#endregion

	/// <summary>
	/// This is static readonly rather than const, so other assemblies read the value at run time
	/// instead of compiling in a copy.
	/// </summary>
	public static readonly string	cv_info_field_sn= "SerialNumber";
    }
}
