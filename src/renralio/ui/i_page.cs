using System.Windows;
using System.Windows.Controls;

namespace renralio.ui
{
	/*			i_page			*/
	// Интерфейс страницы
	public interface i_page
	{
		// Перенаправление запросов страниц
		c_page_navigation on_redirect(i_page_param param);
		// Активизация
		void on_activate(i_page_param param);
		// Деактивация
		void on_deactivate();
		// Тэг
		object tag { get; set; }
	}


	/*			i_page_param			*/
	// Интерфейс параметра для страницы
	public interface i_page_param
	{
		/// <summary>
		/// Read by the controller's preactivate args: when false and the param is not null,
		/// handlers cannot redirect.
		/// </summary>
		bool is_redirect_enable { get; }
		i_page_controller controller { get; }
		i_page page_previous { get; }
		i_page page_return { get; }
	}

	/*			i_page_controller			*/
	public interface i_page_controller
	{
		// Получить страницу по имени
		i_page get_page_by_name(string name);
		// Сменить страницу
		bool page_change(i_page page);
		// Сменить страницу
		bool page_change(i_page page, i_page_param param);
	}
}
