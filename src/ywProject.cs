/*
 * Loads a project XML file into memory and builds its used chapters, each of which builds its used
 * scenes, plus one flat list of all those scenes. The remote project folder is derived from
 * Settings.RemoteRoot and the cleaned title, and it is set before the settings object is created
 * from this instance. Notes, Characters, Items and Locations re-read the XML on every access and
 * return fresh objects. LoadRemoteInfo passes each chapter its remote folder, and the chapter
 * passes each scene a file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

namespace ywsynch
{
    public class YwProject
    {
        private XElement _file;
        private string _filename;
        private List<YwChapter> _chapters;
        private List<YwScene> _allScenes;

        public YwProjectSynchSettings ProjectSettings { get; private set; }
        public string RemoteProjFolder { get; private set; }

        public YwProject(string filename)
        {
            // The whole file is parsed into an XDocument; chapters reach other sections through
            // the root's Document, so the root must stay attached to it.
            using (var reader = new StreamReader(filename))
                _file = XDocument.Parse(reader.ReadToEnd()).Root;
            _filename = filename;
            // Title reads from _file, so this must follow the parse.
            RemoteProjFolder = Path.Combine(Settings.RemoteRoot, Utils.CleanupName(Title));
            ProjectSettings = new YwProjectSynchSettings(this);
            // Chapters keep XML document order, not SortOrder, and chapter SeqNbr depends on this
            // order. A chapter counts as used when Unused is absent or "0".
            _chapters = _file.Element("CHAPTERS").Elements("CHAPTER").Where(c => c.Element("Unused") == null || c.Element("Unused").Value == "0")
                            .Select(c => new YwChapter(c, this) ).ToList();
            // This flat list is built once, so it reflects only the chapters and scenes present at
            // construction.
            _allScenes = new List<YwScene>();
            foreach (YwChapter ch in _chapters)
                _allScenes.AddRange(ch.Scenes);
        }

        public string ProjFilename { get { return _filename; } }
        /// <summary>
        /// For a project file at /w/book, this gives /w, and RtfPath gives /w/RTF5.
        /// </summary>
        public string ProjRootPath { get { return Path.GetDirectoryName(_filename); } }

        public string RtfPath { get { return Path.Combine(ProjRootPath, "RTF5"); } }

        public IEnumerable<YwChapter> Chapters { get { return _chapters.AsEnumerable(); } }

        public string Title { get { return _file.Element("PROJECT").Element("Title").Value; } }

        internal void LoadRemoteInfo()
        {
            foreach (YwChapter ch in _chapters)
            {
                // The remote chapter folder is the project's remote folder plus the chapter's
                // RemoteName, for example "02 " plus its cleaned title.
                string folder = Path.Combine(RemoteProjFolder, ch.RemoteName);
                ch.LoadRemoteInfo(folder);
            }
        }

        public DateTime LastSynch { get { return ProjectSettings.LastSynch; } }

        public YwScene[] GetAllScenes()
        {
            // Orders scenes by chapter position, then by scene position within the chapter. Both
            // keys recompute positions with IndexOf on every comparison.
            return _allScenes.OrderBy(s => s.Chapter.SeqNbr).ThenBy(s => s.SeqNbr).ToArray();
        }

        /// <summary>
        /// This is read from the file system on every call, so it tracks edits made after loading.
        /// </summary>
        public DateTime LastWriteTime { get { return File.GetLastWriteTime(_filename); } }

        /// <summary>
        /// Holds a title and description pair that cannot be changed after construction.
        /// </summary>
        public class Note
        {
            public string Title { get; private set; }
            public string Desc { get; private set; }

            public Note(string title, string desc)
            {
                Title = title;
                Desc = desc;
            }
        }

        public Note[] Notes
        {
            get
            {
                // Used notes are sorted numerically by SortOrder, so each used note needs a
                // numeric SortOrder element. Values "2" and "10" sort as 2 before 10.
                return
                    _file.Element("PROJECTNOTES").Elements("PROJECTNOTE")
                    .Where(n => n.Element("Unused") == null || n.Element("Unused").Value == "0")
                    .OrderBy(n => Convert.ToInt32(n.Element("SortOrder").Value))
                    .Select(n => new Note(n.Element("Title").Value, Utils.GetDesc(n)))
                    .ToArray();
            }

        }

        /// <summary>
        /// Reads a CHARACTER element's fields on demand rather than copying them at construction.
        /// </summary>
        public class Character
        {
            XElement _data;

            public Character(XElement data)
            {
                _data = data;
            }

            public string Title
            {
                get { return _data.ElementValue("Title"); }
            }

            public string Desc
            {
                get { return Utils.GetDesc(_data); }
            }

            public string Notes
            {
                get { return Utils.GetDesc(_data, "Notes"); }
            }

            public string Bio
            {
                get { return _data.ElementValue("Bio"); }
            }

            public string Goals
            {
                get { return _data.ElementValue("Goals"); }
            }

            public string FullName
            {
                get { return _data.ElementValue("FullName"); }
            }

            public bool Major
            {
                // Any value other than "0", such as "-1" or "1", marks the character as major.
                get { return _data.ElementValue("Major") != "0"; }
            }

            public int SortOrder
            {
                get { return Convert.ToInt32(_data.ElementValue("SortOrder")); }
            }

            public bool Unused
            {
                // Only the exact value "-1" counts as unused here. ItemLocation instead treats any
                // value other than "0" as unused.
                get { return _data.ElementValue("Unused") == "-1"; }
            }

            public string Id
            {
                get { return _data.ElementValue("ID"); }
            }
        }

        /// <summary>
        /// Ordering happens after unused entries are filtered out. YwScene.Characters joins against
        /// this array by Id.
        /// </summary>
        public Character[] Characters
        {
            get
            {
                // Ordering happens after unused entries are filtered out.
                return _file.Element("CHARACTERS").Elements("CHARACTER").Select(ch => new Character(ch))
                    .Where(c => !c.Unused)
                    .OrderBy(c => c.SortOrder)
                    .ToArray();
            }
        }

        /// <summary>
        /// One wrapper serves both ITEM and LOCATION elements, since both share the same fields.
        /// </summary>
        public class ItemLocation
        {
            XElement _data;

            public ItemLocation(XElement data)
            {
                _data = data;
            }

            public string Title
            {
                get { return _data.Element("Title").Value; }
            }

            public string Desc
            {
                get { return Utils.GetDesc(_data); }
            }

            public string Aka
            {
                get { return Utils.GetDesc(_data, "AKA"); }
            }

            public int SortOrder
            {
                get { return Convert.ToInt32(_data.Element("SortOrder").Value); }
            }

            public bool Unused
            {
                // A missing Unused element or "0" means the entry is used; "-1" or "1" means
                // unused.
                get { return _data.Element("Unused") != null && _data.Element("Unused").Value != "0"; }
            }
        }

        /// <summary>
        /// Like Locations, this re-reads the XML and builds new wrappers on each access.
        /// </summary>
        public ItemLocation[] Items
        {
            get 
            {
                return _file.Element("ITEMS").Elements("ITEM").Select(it => new ItemLocation(it))
                    .Where(i => !i.Unused)
                    .OrderBy(i => i.SortOrder)
                    .ToArray();
            }
        }
        public ItemLocation[] Locations
        {
            get
            {
                return _file.Element("LOCATIONS").Elements("LOCATION").Select(loc => new ItemLocation(loc))
                    .Where(l => !l.Unused)
                    .OrderBy(l => l.SortOrder)
                    .ToArray();
            }
        }

    }

}
