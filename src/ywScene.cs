/*
 * Wraps one SCENE element together with its owning chapter, and derives its local and remote
 * locations from that chapter and project. The local document lives under the project's RTF5
 * folder. The remote name combines the scene's position in the chapter, its cleaned title and
 * Settings.RemoteFormat. LoadRemoteInfo records the remote file only if it exists, so RemoteDoc is
 * null before loading or when no remote file was found.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace ywsynch
{
    public class YwScene
    {
        private XElement _scene;
        private YwChapter _chapter;
        private FileInfo _doc;


        public bool CopiedToProject { get; set; }

        public YwScene(XElement scene, YwChapter chapter)
        {
            _scene = scene;
            _chapter = chapter;
        }

        public string Title { get { return _scene.Element("Title").Value; } }
        public string RtfFile { get { return _scene.Element("RTFFile").Value; } }
        /// <summary>
        /// The RTFFile value is taken relative to the project's RTF5 folder.
        /// </summary>
        public string RtfPath { get { return Path.Combine(_chapter.Project.RtfPath, RtfFile); } }

        public string Id { get { return _scene.Element("ID").Value; } }


        public string Desc { get { return Utils.GetDesc(_scene); } }
        public string Notes { get { return Utils.GetDesc(_scene, "Notes"); } }

        /// <summary>
        /// This is a 1-based position among the chapter's used scenes, in ScID order.
        /// </summary>
        public int SeqNbr { get { return _chapter.Scenes.ToList().IndexOf(this) + 1; } }

        public string RemoteName
        { get { return string.Format("{0:00} {1}.{2}", SeqNbr, Utils.CleanupName(Title), Settings.RemoteFormat); } }

        internal void LoadRemoteInfo(FileInfo doc)
        {
            // Existence is checked once here, so later changes on disk are not seen until the next
            // load.
            _doc = doc.Exists ? doc : null;
        }

        public FileInfo RemoteDoc { get { return _doc; } }

        /// <summary>
        /// A new FileInfo is built on each access, unlike RemoteDoc, which is captured once.
        /// </summary>
        public FileInfo ProjectDoc { get { return new FileInfo(RtfPath); } }

        public YwProject Project { get { return _chapter.Project; } }
        public YwChapter Chapter { get { return _chapter; } }

        public YwProject.Character[] Characters
        {
            get
            {
                // Characters that are unused or unknown drop out of the join, and a scene with no
                // Characters element gives none. Result order follows the scene's CharID order.
                return _scene.Elements("Characters").Elements("CharID")
                    .Join(_chapter.Project.Characters, sc => sc.Value, c => c.Id, (sc, c) => c).ToArray();
            }
        }
    }
}
