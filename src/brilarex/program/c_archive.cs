/*
 * Keeps one profile's list of measurements. The constructor reads the item elements of archive.xml
 * in the given folder, add() appends in memory and save() writes the whole list back, so an added
 * or removed item reaches disk only on save(). Each item's result is stored as one comma-separated
 * row element per inner array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace brilarex.program
{
	// Архив измерений профиля: список в archive.xml в папке профиля, сырые данные рядом
	public class c_archive
	{
		protected readonly string _path;
		protected readonly List<c_archive_item> _items = new List<c_archive_item>();

		public c_archive(string path)
		{
			_path = path;
			string filename = Path.Combine(_path, "archive.xml");
			if (!File.Exists(filename))
				return;
			foreach (XElement e in XElement.Load(filename).Elements("item"))
			{
				c_archive_item item = new c_archive_item((int)e.Attribute("id"), (DateTime)e.Attribute("time"));
				item.comment = (string)e.Attribute("comment");
				// Each row text becomes one int array and empty entries are dropped, so "1,,2"
				// gives {1, 2}; any non-numeric entry makes int.Parse throw and the archive fails
				// to load.
				item.result = e.Elements("row").Select(r => ((string)r).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToArray();
				_items.Add(item);
			}
		}

		public int count { get { return _items.Count; } }

		public c_archive_item this[int index] { get { return _items[index]; } }

		public c_archive_item[] get_array()
		{
			return _items.ToArray();
		}

		public c_archive_item add()
		{
			// The id is the last item's id plus one, so ids 0 and 3 give 4; an empty list starts
			// at 0.
			c_archive_item item = new c_archive_item(_items.Count == 0 ? 0 : _items[_items.Count - 1].id + 1, DateTime.Now);
			_items.Add(item);
			return item;
		}

		public void save()
		{
			Directory.CreateDirectory(_path);
			new XElement("archive", _items.Select(i => new XElement("item",
				new XAttribute("id", i.id), new XAttribute("time", i.time), new XAttribute("comment", i.comment ?? string.Empty),
				i.result.Select(r => new XElement("row", string.Join(",", r)))))).Save(Path.Combine(_path, "archive.xml"));
		}

		public bool delete(c_archive_item item, string filename_prefix, string suffix)
		{
			if (!_items.Remove(item))
				return false;
			// One file per cycle index is removed, and a file that cannot be deleted is skipped.
			for (int i = 0; i < software.c_constants.cv_number_cicle; i++)
				try { File.Delete(c_measure.makename(filename_prefix, suffix, i)); } catch { }
			return true;
		}

		public void delete()
		{
			_items.Clear();
			if (Directory.Exists(_path))
				Directory.Delete(_path, true);
		}
	}
}
