// Stands in for Xamarin.MarkdownParser's streaming parser (Xamarin.MarkdownParser.Core.MarkdownParseStream<T>):
// hands out the views of the markdown read from a TextReader one block at a time.
using System;
using System.Collections.Generic;
using System.IO;
using Markdig.Syntax;

namespace Xamarin.MarkdownParser.Core
{
    /// <summary>
    /// Reads the markdown on the first Read and then builds the view of the next top-level block
    /// on each Read. The reader stays the caller's.
    /// </summary>
    public class MarkdownParseStream<T> : IDisposable where T : class
    {
        private readonly MarkdownParser<T> parser;
        private TextReader reader;
        private IEnumerator<Block> blocks;

        public MarkdownParseStream(IViewSupplier<T> viewSupplier, TextReader reader)
        {
            this.parser = new MarkdownParser<T>(viewSupplier);
            this.reader = reader;
        }

        /// <summary>
        /// The next block's view, skipping blocks that get none; null at the end.
        /// </summary>
        public T Read()
        {
            if (blocks == null)
            {
                if (reader == null)
                {
                    return null;
                }

                blocks = MarkdownParser<T>.ParseBlocks(reader.ReadToEnd()).GetEnumerator();
            }

            while (blocks.MoveNext())
            {
                var view = parser.GetBlockView(blocks.Current, 1);
                if (view != null)
                {
                    return view;
                }
            }

            return null;
        }

        public void Dispose()
        {
            blocks?.Dispose();
            blocks = null;
            reader = null;
        }
    }
}
