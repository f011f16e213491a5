/*
 * Parses a GIF stream one block at a time by reading introducer bytes. ReadBlock reads one byte
 * and passes control to the extension, frame or trailer reader. ReadExtension reads a second label
 * byte to choose between the graphic control, comment, plain text and application extension
 * readers. The header is read separately through ReadHeader, which checks the three-byte signature
 * and the version before reading the logical screen descriptor. Control extensions already read
 * and the metadataOnly flag are passed on to the frame and plain-text readers. A negative byte
 * means the stream ended and raises an error, and an unrecognised byte raises an unknown-type
 * error.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WpfAnimatedGif.Decoding
{
    abstract class GifBlock
    {
        internal static GifBlock ReadBlock(Stream stream, IEnumerable<GifExtension> controlExtensions, bool metadataOnly)
        {
            int blockKind = stream.ReadByte();

            if (blockKind < 0)
            {
                throw GifHelpers.UnexpectedEndOfStreamException();
            }

            // 0x21 has the same value as ExtensionIntroducer, so that branch hands the rest of the
            // block to ReadExtension.
            switch (blockKind)
            {
                case 0x21:
                    return GifExtension.ReadExtension(stream, controlExtensions, metadataOnly);

                case 0x2c:
                    return GifFrame.ReadFrame(stream, controlExtensions, metadataOnly);

                case 0x3B:
                    return GifTrailer.ReadTrailer();

                default:
                    throw GifHelpers.UnknownBlockTypeException(blockKind);
            }
        }

        internal abstract GifBlockKind Kind { get; }
    }

    abstract class GifExtension: GifBlock
    {
        internal const int ExtensionIntroducer = 0x21;

        /// <summary>
        /// ReadBlock has already consumed the 0x21 introducer, so the next byte read here is the
        /// extension label.
        /// </summary>
        internal static GifExtension ReadExtension(Stream stream, IEnumerable<GifExtension> controlExtensions, bool metadataOnly)
        {
            int extensionKind = stream.ReadByte();

            if (extensionKind < 0)
            {
                throw GifHelpers.UnexpectedEndOfStreamException();
            }

            switch (extensionKind)
            {
                case 0xF9:
                    return GifGraphicControlExtension.ReadGraphicsControl(stream);
                case 0xFE:
                    return GifCommentExtension.ReadComment(stream);
                case 0x01:
                    return GifPlainTextExtension.ReadPlainText(stream, controlExtensions, metadataOnly);
                case 0xFF:
                    return GifApplicationExtension.ReadApplication(stream);
                default:
                    throw GifHelpers.UnknownExtensionTypeException(extensionKind);
            }
        }
    }

    class GifHeader : GifBlock
    {
        /// <summary>
        /// The constructor is private, so a header can only be obtained through ReadHeader with its
        /// properties already filled.
        /// </summary>
        private GifHeader()
        { }

        public string Signature { get; private set; }

        public string Version { get; private set; }

        public GifLogicalScreenDescriptor LogicalScreenDescriptor { get; private set; }

        internal override GifBlockKind Kind
        {
            get { return GifBlockKind.Other; }
        }

        internal static GifHeader ReadHeader(Stream stream)
        {
            var header = new GifHeader();
            header.Read(stream);
            return header;
        }

        /// <summary>
        /// The reads are sequential, so the order matters. Signature must match before Version is
        /// read, only Constants.Version89a or Constants.Version87a is accepted, and the logical
        /// screen descriptor bytes follow directly after.
        /// </summary>
        private void Read(Stream stream)
        {
            Signature = GifHelpers.ReadString(stream, 3);
            if (Signature != Constants.Signature)
            {
                throw GifHelpers.InvalidSignatureException(Signature);
            }

            Version = GifHelpers.ReadString(stream, 3);
            if (Version != Constants.Version89a && Version != Constants.Version87a)
            {
                throw GifHelpers.UnsupportedVersionException(Version);
            }

            LogicalScreenDescriptor = GifLogicalScreenDescriptor.ReadLogicalScreenDescriptor(stream);
        }
    }
}
