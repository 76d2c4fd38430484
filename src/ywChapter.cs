/*
 * Wraps one chapter element of the project XML and builds its scene list by matching the chapter's
 * scene ID references against the document's SCENE elements, keeping only used scenes. Numbering
 * and remote names come from the chapter's position in the project's chapter list, not from its
 * SortOrder. RemotePath stays null until LoadRemoteInfo runs, which also hands each scene its
 * expected remote file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace ywsynch
{
    public class YwChapter
    {
        private XElement _chapter;
        private YwProject _project;
        private List<YwScene> _scenes;
        private string _folder;

        public YwChapter(XElement chapter, YwProject project)
        {
            _chapter = chapter;
            _project = project;

            if (_chapter.Element("Scenes") == null)
            {
                _scenes = new List<YwScene>();
            }
            else
            {
                // The join keeps the order of the ScID entries, drops IDs with no matching SCENE,
                // and then keeps a scene when Unused is absent or "0".
                _scenes = _chapter.Element("Scenes").Elements("ScID")
                    .Join(_chapter.Document.Root.Element("SCENES").Elements("SCENE"),
                    sid => sid.Value, s => s.Element("ID").Value, (sid, s) => s
                    )
                    .Where(s => s.Element("Unused") == null || s.Element("Unused").Value == "0")
                    .Select(s => new YwScene(s, this))
                    .ToList();
            }
        }

        public string Title { get { return _chapter.Element("Title").Value; } }
        public int SortOrder { get { return Convert.ToInt32(_chapter.Element("SortOrder").Value); } }

        public string Id { get { return _chapter.Element("ID").Value; } }

        public YwProject Project { get { return _project; } }

        public IEnumerable<YwScene> Scenes { get { return _scenes.AsEnumerable(); } }

        /// <summary>
        /// This is a 1-based position among the project's used chapters. For example, the third
        /// chapter gets 3 and a RemoteName of "03 " plus its cleaned title; from 100 on, three
        /// digits appear.
        /// </summary>
        public int SeqNbr { get { return _project.Chapters.ToList().IndexOf(this) + 1; } }
        public string RemoteName { get { return string.Format("{0:00} {1}", SeqNbr, Utils.CleanupName(Title)); } }

        public string RemotePath { get { return _folder; } }

       internal void LoadRemoteInfo(string folder)
        {
            _folder = folder;
            foreach (YwScene s in _scenes)
            {
                // Each scene's remote file sits in this chapter's folder under the scene's
                // RemoteName.
                s.LoadRemoteInfo(new FileInfo(Path.Combine(folder, s.RemoteName)));
            }
        }

        public string Desc { get { return Utils.GetDesc(_chapter); } }
    }
}
