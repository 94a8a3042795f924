using System.Windows;

namespace renralio.ui
{
    /// <summary>
    /// Параметры активации страниц.
    /// Параметры активации можно редактировать обработчикам событий контроллера:
    /// - редактирование параметров навигации при переключении страниц.
    /// - переадресация страниц.
    /// - отмена навигации.
    /// </summary>
    public class c_page_param : i_page_param {
	protected	i_page_controller	_controller;
	protected	i_page			_previous;
	protected	i_page			_return;
	/// <summary>
	/// Starts false, so a preactivate redirect() with this param is ignored until
	/// is_redirect_enable is set. When true, redirect works even after cancel().
	/// </summary>
	protected	bool			_redirect;

	/// <summary>
	/// Переадресация выполняется по дефолту: подразумевается
	/// изменение параметра перехода в обработчике события.
	/// </summary>
	public bool			is_redirect_enable {
	    get {
		return _redirect;
	    }
	    set {
		_redirect = value;
	    }
	}

	#region i_page_param

	/// <summary>
	/// Параметры перехода: контроллер.
	/// </summary>
	public i_page_controller	controller {
	    get {
		return _controller;
	    }
	    set {
		_controller = value;
	    }
	}
	/// <summary>
	/// Параметры перехода: предыдущая страница.
	/// </summary>
	public i_page			page_previous {
	    get {
		return _previous;
	    }
	    set {
		_previous = value;
	    }
	}
	/// <summary>
	/// Параметры перехода: страница для перехода после завершения
	/// переключения.
	/// </summary>
	public i_page			page_return {
	    get {
		return _return;
	    }
	    set {
		_return = value;
	    }
	}

	#endregion
    }
}
