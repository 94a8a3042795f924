using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace brilarex.program
{
    /// <summary>
    /// Конткейнер данных с профилями пользователей.
    /// </summary>
    public class c_profile_list : IXmlSerializable {
	/// <summary>
	/// Номер последнего авторизированного пользователя.
	/// </summary>
	protected	string	_last			= string.Empty;
	/// <summary>
	/// Имя файла с имеющимися профилями.
	/// </summary>
	protected	string	_filename		= string.Empty;
	/// <summary>
	/// Имеющиеся профили пользователей.
	/// </summary>
	protected	Dictionary<string, c_profile>
				_list			= new Dictionary<string, c_profile>();
	/// <summary>
	/// Текущий пользователь.
	/// </summary>
	protected	c_profile	_current		= null;
	/// <summary>
	/// Флаг изменения профилей.
	/// </summary>
	protected	bool		_update			= false;

	/// <summary>
	/// Имя поля для параметра значения сериализации информации о профилях.
	/// </summary>
	protected static string	cv_field_profiles	= "list";
	/// <summary>
	/// Имя поля для параметра значения конфигурации профилей.
	/// </summary>
	protected static string cv_attribute_current	= "current";

	/// <summary>
	/// Конструктор.
	/// </summary>
	public c_profile_list() {
	}
	/// <summary>
	/// Конструктор.
	/// </summary>
	/// <param name="filename">Имя файла с данными.</param>
	public c_profile_list(string filename) {
	    _filename = filename;
	}
	/// <summary>
	/// Конструктор.
	/// </summary>
	/// <param name="list">Контейнер данных.</param>
	/// <param name="max">Максимальная копия данных.</param>
	public c_profile_list(c_profile_list list, int max) {
	    // Profiles are shared with the source list, not copied.
	    _last	= list._last;
	    _filename	= list._filename;
	    _list	= new Dictionary<string, c_profile>();

	    // The count is clamped to the source size, and zero or a negative max copies nothing.
	    if (max > list._list.Count)
		max = list._list.Count;

	    Dictionary<string, c_profile>.KeyCollection keys = list._list.Keys;

	    for (int i=0; i < max; i++) {
		// Takes the first max keys in the dictionary's enumeration order. ElementAt walks the keys
		// from the start on every pass.
		string key = keys.ElementAt(i);
		_list.Add(key, list._list[key]);
	    }

	    // _current is taken as is, even when that profile lies beyond max and was not copied.
	    _current	= list._current;
	    _update	= list._update;
	}

	/// <summary>
	/// Количество профилей пользователей.
	/// </summary>
	public int count {
	    get {
		return _list.Count;
	    }
	}
	/// <summary>
	/// Доступ к данным профиля по имени.
	/// </summary>
	/// <param name="name">Имя профиля.</param>
	public c_profile this[string name] {
	    get {
		if (name != null && _list.ContainsKey(name))
		    return _list[name];
		else
		    return null;
	    }
	}
	/// <summary>
	/// Предостватление информации о профилях пользователей.
	/// </summary>
	public string[] content {
	    get {
		return _list.Keys.ToArray();
	    }
	}
	/// <summary>
	/// Текущий пользователь.
	/// </summary>
	public c_profile current {
	    get {
		return _current;
	    }
	}
	/// <summary>
	/// Последний авторизировавшийся пользователь.
	/// </summary>
	public string last {
	    get {
		return _last;
	    }
	}

	/// <summary>
	/// Смена активного текущего пользователя.
	/// </summary>
	/// <param name="name">Имя пользователя.</param>
	public bool current_change(string name) {
	    // Without a password, the switch needs remember set or an empty stored password. _last is
	    // left unchanged.
	    if (name != null && name.Length > 0 && _list.ContainsKey(name)) {
		c_profile profile = _list[name];

		if (profile.remember || profile.pass == null || profile.pass.Length == 0) {
		    _current	= profile;
		    _update	= true;
		    return true;
		}
	    };

	    return false;
	}
	/// <summary>
	/// Смена активного текунего пользователя.
	/// </summary>
	/// <param name="name">Имя пользователя.</param>
	/// <param name="pass">Пароль.</param>
	public bool current_change(string name, string pass) {
	    if (name != null && name.Length > 0 && _list.ContainsKey(name)) {
		c_profile profile = _list[name];

		// Uses ordinal string equality, so a null password matches only a null stored one.
		if (profile.pass == pass) {
		    _current	= profile;
		    _last	= name;
		    _update	= true;
		    return true;
		}
	    };

	    return false;
	}
	/// <summary>
	/// Запоминание пользователя
	/// </summary>
	/// <param name="flag">Флаг автовхода.</param>
	public void set_remember(bool flag) {
	    if (_current != null) {
		_current.remember	= flag;
		_update			= true;
	    }
	}
	/// <summary>
	/// Запись данных в поток.
	/// </summary>
	/// <param name="writer">Поток.</param>
	public void WriteXml(XmlWriter writer) {
	    // Empty when no one is signed in. On reading, current_change rejects the empty name.
	    if (_current != null)
		writer.WriteAttributeString(cv_attribute_current, _current.name);
	    else
		writer.WriteAttributeString(cv_attribute_current, string.Empty);

	    XmlSerializer serializer = new XmlSerializer(typeof(c_profile[]));
	    serializer.Serialize(writer, _list.Values.ToArray());
	}
	/// <summary>
	/// Чтение данных из потока.
	/// </summary>
	/// <param name="reader">Поток.</param>
	public void ReadXml(XmlReader reader) {
	    try {
		// Must be read before ReadStartElement, which moves off the start tag and its attributes.
		string current = reader.GetAttribute(cv_attribute_current);
		reader.ReadStartElement();

		XmlSerializer	serializer = new XmlSerializer(typeof(c_profile[]));
		c_profile[]	list = (c_profile[])serializer.Deserialize(reader);

		// A duplicate name throws. The catch below then keeps the profiles added so far and leaves
		// no current user.
		foreach (c_profile profile in list)
		    _list.Add(profile.name, profile);

		current_change(current);
		// Set even when current_change refused the name, so last can name a user who is not
		// current.
		_last = current;

	    } catch {
	    }
	}
	/// <summary>
	/// Добавление пользователя в систему.
	/// </summary>
	/// <param name="name">Имя пользователя.</param>
	/// <param name="distr">Драйвер.</param>
	/// <param name="pass">Пароль.</param>
	/// <param name="mail">Электронная почта.</param>
	/// <param name="birthday">Дата рождения.</param>
	/// <param name="sex">Пол.</param>
	/// <param name="list">Сполнительные данные по правам доступа.</param>
	public bool add(string name, string distr,
		    string pass, renralio.service.c_email mail,
		    DateTime birthday, brilarex.software.e_human_sex sex, string[] list) {
	    // A null name throws from ContainsKey.
	    if (_list.ContainsKey(name))
		return false;
	    else {
		_list.Add(name, new c_profile(name, distr, pass, mail, birthday, sex, list));
		_update = true;
		return true;
	    }
	}
	/// <summary>
	/// Удаление пользователя.
	/// </summary>
	/// <param name="name">Имя пользователя.</param>
	/// <param name="pass">Пароль.</param>
	public bool remove(string name, string pass) {
	    if (!_list.ContainsKey(name))
		return false;
	    else if (_list[name].pass != pass)
		return false;
	    else {
		_list.Remove(name);
		_update = true;
		return true;
	    }
	}
	/// <summary>
	/// Переименование записи о пользователе.
	/// </summary>
	/// <param name="old_name">Текущее имя пользователя.</param>
	/// <param name="profile">Пользовательский профиль.</param>
	public bool rename(string old_name, c_profile profile) {
	    try {
		// A missing key throws and yields false. The test compares references, so an equal but
		// separate profile fails.
		if (_list[old_name] != profile)
		    return false;
	    } catch {
		return false;
	    }

	    // The profile is re-keyed under profile.name because the key must equal the profile's
	    // name.
	    _list.Remove(old_name);
	    _list.Add(profile.name, profile);
	    _update = true;
	    
	    return true;
	}
	/// <summary>
	/// Проверка наличия пользователя в системе.
	/// </summary>
	/// <param name="name">Имя пользователя.</param>
	public bool contains(string name) {
	    return _list.Keys.Contains(name);
	}
	/// <summary>
	/// Сброс текущего пользователя.
	/// </summary>
	public void current_exit() {
	    _current	= null;
	    _last	= string.Empty;
	    _update	= true;
	}
	/// <summary>
	/// Включить сохранение при следующем вызове.
	/// </summary>
	/// <param name="update">Булевое значение.</param>
	public void save(bool update) {
	    // OR keeps an earlier pending change, so false never clears it.
	    _update |= update;
	    save();
	}
	/// <summary>
	/// Сохранить данные пользователей.
	/// </summary>
	public void save() {
	    // Writes only after a change. The flag is cleared only once the file has been written and
	    // closed.
	    if (_update) {
		StreamWriter		writer = new StreamWriter(_filename);
		XmlSerializer	serializer = new XmlSerializer(typeof(c_profile_list));

		serializer.Serialize(writer, this);
		writer.Close();

		_update = false;
	    }
	}
	/// <summary>
	/// Загрузить данные пользователей.
	/// </summary>
	/// <param name="filename">Имя файла с данными.</param>
	public static c_profile_list load(string filename) {
	    StreamReader	reader = null;
	    c_profile_list	list = null;

	    // Any failure to open or parse yields an empty list bound to filename, which the next save
	    // writes over the file.
	    try {
		reader = new StreamReader(filename);

		XmlSerializer serializer = new XmlSerializer(typeof(c_profile_list));
		list = (c_profile_list)serializer.Deserialize(reader);

	    } catch {
	    } finally {
		if (reader != null)
		    reader.Close();
	    }

	    if (list == null) {
		list = new c_profile_list(filename);
	    } else {
		// The file name is not serialized, so it is set here.
		list._filename = filename;
	    }

	    return list;
	}
	/// <summary>
	/// Получение схемы сериализации.
	/// </summary>
	public XmlSchema GetSchema() {
	    return null;
	}
    }
}
