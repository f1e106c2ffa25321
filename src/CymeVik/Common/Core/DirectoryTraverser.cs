/*
 * Walks a directory tree depth-first and raises FileFound for each file that matches any of
 * several comma-separated patterns. Start trims each pattern and walks the whole tree once per
 * pattern, so a file that matches two patterns is reported twice.
 */
using System;
using System.IO;

namespace CymeVik.Common.Core
{
    public class DirectoryTraverser
    {
        public event FileFoundDelegate FileFound;
        private string _searchPattern;
        private string _rootPath;

        public DirectoryTraverser(string rootPath, string searchPattern)
        {
            _searchPattern = searchPattern;
            _rootPath = rootPath;
        }

        public void Start()
        {
            string[] varSearchPatterns = _searchPattern.Split(",".ToCharArray());
            foreach (string rawSearchPattern in varSearchPatterns)
            {
                string sSearchPattern = rawSearchPattern.Trim();
                ProcessDirectory(_rootPath, sSearchPattern);
            }
        }

        void ProcessDirectory(string directory, string searchPattern)
        {
            string[] directories = Directory.GetDirectories(directory);
            foreach (string childDirectory in directories)
            {
                ProcessDirectory(childDirectory, searchPattern);
            }
            // Subdirectories are processed before this folder's files, so deeper files are
            // reported first. If no handler is attached to FileFound, the first match throws
            // NullReferenceException.
            string[] files = Directory.GetFiles(directory, searchPattern);
            foreach (string file in files)
            {
                FileFound(file);
            }
        }
    }
}
