using System;
using System.Collections.Generic;
using System.Linq;

namespace renralio.ui
{
    /// <summary>
    /// Провайдер навигации между страницами.
    /// </summary>
    public class	c_page_controller : i_page_controller {
	#region События, вызываемые контроллером страниц

	/// <summary>
	/// Делегат события, вызываемого контроллером перед
	/// переключением страниц.
	/// </summary>
	/// <param name="sender">Объект, вызвавший событие.</param>
	/// <param name="args">Параметры события.</param>
	public delegate void	delegate_page_preactivate(	object	sender,
								c_page_preactivate_args
									args);
	/// <summary>
	/// Делегат события, вызываемого контроллером после
	/// переключения страниц.
	/// </summary>
	/// <param name="sender">Объект, вызвавший событие.</param>
	/// <param name="args">Параметры события.</param>
	public delegate void	delegate_page_activate(		object	sender,
								c_page_activate_args
									args);
	/// <summary>
	/// Делегат события, вызываемого контроллером перед
	/// завершением переключения страниц.
	/// </summary>
	/// <param name="sender">Объект, вызвавший событие.</param>
	/// <param name="args">Параметры события.</param>
	public delegate void	delegate_page_deactivate(	object	sender,
								c_page_deactivate_args
									args);
	/// <summary>
	/// Событие, вызываемое контроллером перед
	/// переключением.
	/// </summary>
	public event delegate_page_preactivate	event_page_preactivate;
	/// <summary>
	/// Событие, вызываемое контроллером после
	/// переключения.
	/// </summary>
	public event delegate_page_activate	event_page_activate;
	/// <summary>
	/// Событие, вызываемое контроллером перед
	/// завершением переключения.
	/// </summary>
	public event delegate_page_deactivate	event_page_deactivate;

	#endregion

	/// <summary>
	/// Список имен страниц с соответствующими порталами,
	/// доступных в данный момент в контроллере.
	/// </summary>
	protected	Dictionary<string, i_page>	_pages
						= new Dictionary<string,
							    i_page>();
	/// <summary>
	/// Текущая открытая страница контроллера.
	/// </summary>
	protected	i_page				_current	= null;
	/// <summary>
	/// Состояние контроллера.
	/// =true - операция навигации выполняется
	/// !true - операдия навигации не выполняется
	/// </summary>
	protected	bool				_navigating	= false;

	#region Аргументы событий, вызываемых контроллером страниц

	/// <summary>
	/// Аргументы события, вызываемого контроллером перед
	/// переключением страниц.
	/// </summary>
	public class		c_page_preactivate_args
				    : EventArgs {
	    /// <summary>
	    /// Последняя активная страница.
	    /// </summary>
	    protected	i_page		_page_last;
	    /// <summary>
	    /// Новая активная страница.
	    /// </summary>
	    protected	i_page		_page_new;
	    /// <summary>
	    /// Страница для активации.
	    /// </summary>
	    protected	i_page		_activate;
	    /// <summary>
	    /// Параметры перехода.
	    /// </summary>
	    protected	i_page_param	_param;

	    /// <summary>
	    /// Последняя активная страница.
	    /// </summary>
	    public i_page		page_last {
		get {
		    return _page_last;
		}
	    }
	    /// <summary>
	    /// Новая активная страница.
	    /// </summary>
	    public i_page		page_new {
		get {
		    return _page_new;
		}
	    }
	    /// <summary>
	    /// Страница для активации.
	    /// Может быть изменена для переадресации обработчиками
	    /// событий. Для отмены перехода следует указать null.
	    /// </summary>
	    public i_page		activate {
		get {
		    return _activate;
		}
	    }
	    /// <summary>
	    /// Параметры перехода.
	    /// </summary>
	    public i_page_param		param {
		get {
		    return _param;
		}
	    }
	    /// <summary>
	    /// Переход отменен.
	    /// </summary>
	    public bool			is_cancel {
		get {
		    return _activate == null;
		}
	    }

	    /// <summary>
	    /// Отменить переход на страницу.
	    /// </summary>
	    public void			cancel() {
		_activate = null;
	    }
	    /// <summary>
	    /// Переадресация навигации на указанную в параметрах страницу.
	    /// </summary>
	    /// <param name="page">Страница для навигации.</param>
	    /// <param name="param">Параметры перед навигацией.</param>
	    public void			redirect(i_page page, i_page_param param) {
		// Honoured while the transition is not cancelled and no param is set, or whenever param
		// allows redirects, even after cancel(). Otherwise it is ignored without notice. A null
		// page cancels the transition.
		if
		(
		    (_activate != null && _param == null)
		    || (_param != null && _param.is_redirect_enable)
		)
		{
		    _activate	= page;
		    _param	= param;
		}
	    }

	    /// <summary>
	    /// Конструктор.
	    /// </summary>
	    /// <param name="page_last">Последняя активная страница.</param>
	    /// <param name="page_new">Новая активная страница.</param>
	    /// <param name="param">Параметры перехода.</param>
	    public c_page_preactivate_args(i_page page_last,
					   i_page page_new,
					   i_page_param	param) {
		_page_last	= page_last;
		_page_new	= page_new;
		// Starts at page_new, so with no handlers the transition goes to the requested page.
		_activate	= page_new;
		_param		= param;
	    }
	}
	/// <summary>
	/// Аргументы события, вызываемого контроллером после
	/// переключения страниц.
	/// </summary>
	public class		c_page_activate_args
				    : EventArgs {
	    /// <summary>
	    /// Активная страница.
	    /// </summary>
	    protected	i_page		_page;
	    /// <summary>
	    /// Параметры активации.
	    /// </summary>
	    protected	i_page_param	_param;

	    /// <summary>
	    /// Активная страница.
	    /// </summary>
	    public i_page		page {
		get {
		    return _page;
		}
	    }
	    /// <summary>
	    /// Параметры активации.
	    /// </summary>
	    public i_page_param		param {
		get {
		    return _param;
		}
	    }

	    /// <summary>
	    /// Конструктор.
	    /// </summary>
	    /// <param name="page">Активная страница.</param>
	    /// <param name="param">Параметры активации.</param>
	    public c_page_activate_args(i_page page, i_page_param param) {
		_page = page;
		_param = param;
	    }
	}
	/// <summary>
	/// Аргументы события, вызываемого контроллером перед
	/// завершением переключения страниц.
	/// </summary>
	public class		c_page_deactivate_args
				    : EventArgs {
	    /// <summary>
	    /// Завершенная страница.
	    /// </summary>
	    protected	i_page	_page;

	    /// <summary>
	    /// Завершенная страница.
	    /// </summary>
	    public i_page	page {
		get {
		    return _page;
		}
	    }

	    /// <summary>
	    /// Конструктор.
	    /// </summary>
	    /// <param name="page">Завершенная страница.</param>
	    public c_page_deactivate_args(i_page page) {
		_page = page;
	    }
	}

	#endregion

	#region i_page_controller

	/// <summary>
	/// Доступ к активной странице.
	/// </summary>
	public i_page	current {
	    get {
		return _current;
	    }
	    set {
		// The bool result is dropped: a cancelled or nested change leaves current as it was,
		// without notice.
		page_change(value);
	    }
	}
	/// <summary>
	/// Доступ к странице по имени.
	/// </summary>
	/// <param name="name">Имя страницы.</param>
	/// <returns>Объект страницы если обнаружена в списке у контроллера.</returns>
	public i_page	get_page_by_name(string name) {
	    // The indexer throws KeyNotFoundException for an unknown name and ArgumentNullException
	    // for null; check with page_present first.
	    return _pages[name];
	}
	/// <summary>
	/// Доступ к списку страниц.
	/// </summary>
	public i_page[]	pages {
	    get {
		// A copy, so changing the array does not touch the controller; the order follows the
		// dictionary.
		return new List<i_page>(_pages.Values).ToArray();
	    }
	}

	/// <summary>
	/// Сменить активную страницу.
	/// </summary>
	/// <param name="page">Активная страница.</param>
	/// <returns>=true - смена страницы выполнена
	/// =!true - смена страницы не выполнена</returns>
	public bool	page_change(i_page page) {
	    return page_change(page, null);
	}
	/// <summary>
	/// Проверка наличия страницы зарегистрированной у контроллера.
	/// </summary>
	/// <param name="page">Объект страницы.</param>
	/// <returns>=true - страница обнаружена у контроллера
	/// =!true - страница не обнаружена у контроллера</returns>
	public bool	page_present(i_page page) {
	    // Scans all pages, comparing with Equals.
	    return _pages.ContainsValue(page);
	}
	/// <summary>
	/// Проверка наличия страницы зарегистрированный у контроллера.
	/// </summary>
	/// <param name="page">Имя страницы.</param>
	/// <returns>=true - страница обнаружена у контроллера
	/// =!true - страница не обнаружена у контроллера</returns>
	public bool	page_present(string page) {
	    return _pages.ContainsKey(page);
	}

	#endregion

	#region Управление контроллером

	/// <summary>
	/// Сменить активную страницу с внешними параметрами.
	/// </summary>
	/// <param name="page">Активная страница.</param>
	/// <param name="param">Параметры перехода.</param>
	/// <returns>=true - смена страницы выполнена
	/// =!true - смена страницы не выполнена</returns>
	public bool	page_change(i_page page, i_page_param param) {
	    // A change requested while another runs, e.g. from a handler or on_activate, returns false
	    // and does nothing.
	    if (_navigating)
		return false;

	    i_page result;

	    // Set before try so that the finally clears it on every exit, including cancel and
	    // exceptions from pages or handlers.
	    _navigating = true;
	    try {
	    result = page;

	    // Вызов обработчика события перед активацией страницы.
	    if (page != null) {
		// Raised only for a non-null request, so closing the current page with null cannot be
		// cancelled.
		c_page_preactivate_args args
		= new c_page_preactivate_args(_current, page, param);

		if (event_page_preactivate != null)
		    event_page_preactivate(this, args);

		// The current page stays active and gets no on_deactivate.
		if (args.is_cancel) {
		    return false;
		}

		// Handlers may have replaced both. activate is non-null here, so page stays non-null.
		page	= args.activate;
		param	= args.param;
	    }

	    // Закрытие текущей страницы.
	    if (_current != null) {
		// The old page is told first and current is cleared after, so deactivate handlers find the
		// old page only in args.
		_current.on_deactivate();

		i_page	deactivate	= _current;
		_current		= null;

		if (event_page_deactivate != null)
		    event_page_deactivate(this, new c_page_deactivate_args(deactivate));
	    }

	    // Активация новой страницы.
	    if (page != null) {
		// The page need not be registered with add.
		_current = page;

		c_page_navigation redirect = _current.on_redirect(param);

		// Follows redirects until a page returns null. Pages passed through get neither
		// on_activate nor on_deactivate, and the last param is used.
		while (redirect != null) {
		    _current	= redirect.page;
		    param	= redirect.param;
		    redirect	= _current.on_redirect(param);
		}

		_current.on_activate(param);

		// Fires after on_activate with the final page, which may differ from the requested one.
		if (event_page_activate != null)
		    event_page_activate(this, new c_page_activate_args(_current, param));

		return true;
	    }

	    // Reached only for a null request: the current page was closed, and that counts as
	    // success.
	    return result == null;
	    } finally {
		_navigating = false;
	    }
	}

	/// <summary>
	/// Регистрация страницы в контроллере.
	/// </summary>
	/// <param name="name">Имя страницы.</param>
	/// <param name="page">Страница.</param>
	public void	add(string name, i_page page) {
	    // A duplicate or null name throws; one page may be registered under several names.
	    _pages.Add(name, page);
	}

	#endregion
    }
}
