/*
 * Keeps media file paths in the order they were added and can write them out as a Windows Media
 * playlist. Callers fill the list with AddMediaFile and read it by Count and index.
 * WritePlaylistToFile then writes one media element per entry, in that same order.
 */
using System.Collections.Generic;
using System.Xml;

namespace SquirrelStash.Model
{
    /// <summary>
    /// An ordered list of media file paths: the video queue and the picture slide show.
    /// </summary>
    public class Playlist
    {
        /// <summary>
        /// The order of addition is the play order, and the same path may appear more than once.
        /// </summary>
        private List<string> mediaFiles = new List<string>();

        public void AddMediaFile( string path )
        {
            this.mediaFiles.Add( path );
        }

        public void RemoveMediaFile( string path )
        {
            // List.Remove drops only the first matching path and does nothing when the path is
            // absent. Matching is case-sensitive.
            this.mediaFiles.Remove( path );
        }

        public bool Contains( string path )
        {
            return this.mediaFiles.Contains( path );
        }

        public void Clear()
        {
            this.mediaFiles.Clear();
        }

        public int Count
        {
            get
            {
                return this.mediaFiles.Count;
            }
        }

        public string this[ int index ]
        {
            get
            {
                // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
                return this.mediaFiles[ index ];
            }
        }

        /// <summary>
        /// Writes the list as a Windows Media playlist (.wpl), the files in order.
        /// </summary>
        public void WritePlaylistToFile( string path )
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // With no XML declaration, the file starts with the wpl processing instruction written
            // next.
            settings.OmitXmlDeclaration = true;
            using ( XmlWriter writer = XmlWriter.Create( path, settings ) )
            {
                writer.WriteProcessingInstruction( "wpl", "version=\"1.0\"" );
                writer.WriteStartElement( "smil" );
                writer.WriteStartElement( "head" );
                writer.WriteElementString( "title", "Squirrel Stash video queue" );
                writer.WriteEndElement();
                writer.WriteStartElement( "body" );
                writer.WriteStartElement( "seq" );
                foreach ( string mediaFile in this.mediaFiles )
                {
                    writer.WriteStartElement( "media" );
                    writer.WriteAttributeString( "src", mediaFile );
                    writer.WriteEndElement();
                }
                // These three calls close seq, body and smil in that order. Disposing the writer
                // then flushes the file.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
