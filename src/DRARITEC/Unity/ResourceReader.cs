/*
 * Reads text assets from Resources as TextReaders for IFileReader. TryOpenFile returns null when
 * no TextAsset loads at that path, and OpenFile turns that null into an exception.
 */
using System;
using System.IO;
using DRARITEC.Generic;
using UnityEngine;

namespace DRARITEC.Unity
{
    public class ResourceReader : IFileReader
    {
        public TextReader OpenFile(string filename)
        {
            var reader = TryOpenFile(filename);

            if (reader == null)
            {
                throw new Exception("Text Asset didn't load properly! " + filename);
            }

            return reader;
        }

        public TextReader TryOpenFile(string filename)
        {
            var textAsset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
            return textAsset != null ? new StringReader(textAsset.text) : null;
        }
    }
}
