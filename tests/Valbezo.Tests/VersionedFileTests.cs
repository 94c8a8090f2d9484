/*
 * Checks that a manager keeps a local copy of a server file in step with a server version file.
 * Start plays one game launch against a temporary server folder: it writes the version and
 * catalogue, builds a fresh manager whose validator records texts and whose completion callback
 * counts downloads, then runs frames. The constructor launches once with version "1", so each test
 * begins with that copy stored in the persistent data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class VersionedFileTests
    {
        readonly List<string> _texts = new List<string>();
        /// <summary>
        /// Accumulates over every Start of one test instance, so the asserted counts are running
        /// totals.
        /// </summary>
        int _downloads;
        string _server;

        // One game start: a new manager refreshes, frames run until the downloads are done.
        void Start(string version, string xml)
        {
            File.WriteAllText(Path.Combine(_server, "Shop.version"), version);
            // A null catalogue deletes the server file, giving a version bump with nothing to
            // fetch.
            if (xml != null) File.WriteAllText(Path.Combine(_server, "Shop.xml"), xml);
            else File.Delete(Path.Combine(_server, "Shop.xml"));
            // The validator accepts a text only if it starts with "<shop", so "not a shop" is
            // rejected.
            _texts.Clear();
            // The catalogue that ships with the game (read first, before any download) is left out.
            new VersionedFileManager(t => { if (!t.StartsWith("<?xml")) _texts.Add(t); return t.StartsWith("<shop"); }, () => { _downloads++; return true; },
                new Uri(_server).AbsoluteUri + "/", "Shop", "xml").RefreshFileAndCheckForDownload();
            EngineHost.Run(0.5f, 0.1f);
        }

        string Local(string file)
        {
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, file));
        }

        public VersionedFileTests()
        {
            // xUnit builds a new instance for each test, so each one gets its own server folder
            // and first download.
            EngineHost.Reset();
            _server = Directory.CreateTempSubdirectory("valbezo-server").FullName;
            Start("1", "<shop v1/>");
        }

        [Fact]
        public void DownloadsWhenTheServerVersionChanges()
        {
            Assert.Equal(new[] { "<shop v1/>" }, _texts);
            Assert.Equal(1, _downloads);
            Assert.Equal("<shop v1/>", Local("Shop.xml"));
            Assert.Equal("1", Local("Shop.version"));

            // Same version with new content: only the stored copy is validated and the download
            // count stays at 1.
            Start("1", "<shop v1 changed/>");
            Assert.Equal(new[] { "<shop v1/>" }, _texts);
            Assert.Equal(1, _downloads);

            Start("2", "<shop v2/>");
            Assert.Equal(new[] { "<shop v1/>", "<shop v2/>" }, _texts);
            Assert.Equal(2, _downloads);
            Assert.Equal("<shop v2/>", Local("Shop.xml"));
            Assert.Equal("2", Local("Shop.version"));
        }

        [Fact]
        public void InvalidOrMissingDownloadKeepsTheOldFile()
        {
            Start("2", "not a shop");
            Assert.Equal(new[] { "<shop v1/>", "not a shop" }, _texts);
            Start("3", null);
            Assert.Equal(new[] { "<shop v1/>" }, _texts);
            Assert.Equal(1, _downloads);
            Assert.Equal("<shop v1/>", Local("Shop.xml"));
            Assert.Equal("1", Local("Shop.version"));
        }
    }
}
