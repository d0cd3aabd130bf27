/*
 * Converts a small HTML subset into MigraDoc content appended to one Section. Read encodes the
 * string as UTF-8 and passes a stream to the base reader, and the element, text and attribute
 * overrides here act only inside html/body. Outside tables, text collects in _text and is flushed
 * as formatted runs styled by the top of the _style stack. WriteText(style) pushes onto that stack
 * and WriteText() pops it. Inside a table, rows, cell ends, bold switches, attributes and text are
 * queued as string commands in _build and replayed by CreateTable at the closing tag, once spans
 * and column count are known.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Internals;
using MigraDocCore.DocumentObjectModel.Tables;

namespace Tordalio {
    /// <summary>
    /// Element and attribute names share one enum. GetKnownIdentifier registers each member's name,
    /// and path entries are cast back to these values.
    /// </summary>
    enum HtmlTags {
        html, head, body, title,
        div, p, ul, li, br,
        font, strong, b,
        h1, h2,
        a, href,
        img, src,
        table, tr, td,
        meta, charset, content, name,
        width, height, border, cellpadding, cellspacing, bgcolor, align, valign, style, color,
        colspan, rowspan,
    }

    class HtmlToPdf : SmartXmlReader<HtmlTags> {
        protected Section _section;
        /// <summary>
        /// Paragraph that receives the next flush. Null means the next flush starts a new paragraph
        /// with 2mm space before, and this is how block elements separate their output.
        /// </summary>
        protected Paragraph _paragraph;

        bool _inHeader;
        /// <summary>
        /// Gates all element handling, so elements outside html/body produce nothing.
        /// </summary>
        bool _inBody;
        StringBuilder _text = new StringBuilder();

        /// <summary>
        /// Style stack. Body puts HtmlNormal at index 0, and pops never remove the last entry.
        /// </summary>
        List<string> _style = new List<string>();
        Color _color = Colors.Black, _bgcolor = Colors.White;

        /// <summary>
        /// Non-null from the opening to the closing table tag. While it is set, text and attributes
        /// are queued instead of written.
        /// </summary>
        Table _table;
        Row _row;
        /// <summary>
        /// While queuing, this counts the cells of the row being read. While CreateTable replays,
        /// it indexes the target cell.
        /// </summary>
        int _cell;
        /// <summary>
        /// Holds these commands: +row, +col at the end of a cell, strong:true and strong:false, an
        /// attribute as its name, a tab and its value, and text as a tab followed by the text. The
        /// empty name before that tab selects the text case in TableAttribute.
        /// </summary>
        List<string> _build = new List<string>();
        /// <summary>
        /// Extra font size in millimetres, added to 3mm for table text and taken from a size
        /// attribute.
        /// </summary>
        int _size;

        ParagraphAlignment _align;
        bool _bold;

        public HtmlToPdf() {
            NodeEvents.Add(MakePath(HtmlTags.html, HtmlTags.head), Header);
            NodeEvents.Add(MakePath(HtmlTags.html, HtmlTags.body), Body);
        }

        void Header(bool begin) {
            _inHeader = begin;
        }

        /// <summary>
        /// Opening body clears leftover text and resets the stack to HtmlNormal. Closing body
        /// flushes whatever text remains.
        /// </summary>
        void Body(bool begin) {
            _inBody = begin;
            if (begin) {
                _text.Clear();
                _style.Clear();
                _style.Add("HtmlNormal");
            } else {
                WriteText();
            }
        }

        /// <summary>
        /// Inline tags (h1, h2, strong, b) flush the text so far in the old style and push their
        /// own style. Block tags flush and clear _paragraph so that the following text opens a new
        /// paragraph.
        /// </summary>
        protected override void BeginXmlElement(List<int> path) {
            base.BeginXmlElement(path);
            if (_inBody) {
                switch ((HtmlTags)path.Last()) {
                    case HtmlTags.h1: WriteText("HtmlH1"); _paragraph = null; break;
                    case HtmlTags.h2: WriteText("HtmlH2"); _paragraph = null; break;
                    // Inside a table, the queued strong:true makes CreateTable render later text
                    // bold. _bold is also set directly.
                    case HtmlTags.strong:
                        WriteText("HtmlBold");
                        if (_table != null) {
                            _build.Add("strong:true");
                        }
                        _bold = true; 
                        break;
                    case HtmlTags.b: WriteText("HtmlBold"); break;

                    // Appends a line break to the buffer instead of starting a paragraph, so the
                    // break stays inside the current run.
                    case HtmlTags.br: _text.AppendLine(); break;
                    case HtmlTags.div:
                    case HtmlTags.p:
                        WriteText(); _paragraph = null; break;
                    case HtmlTags.ul: WriteText(); _paragraph = null; break;
                    // Prepends the bullet to the buffered text and opens an indented paragraph
                    // now. The item's text lands in that paragraph when the closing li tag
                    // flushes.
                    case HtmlTags.li: _text.Insert(0, "* "); _paragraph = _section.AddParagraph(); _paragraph.Format.LeftIndent = "5mm"; _paragraph.Format.SpaceBefore="2mm"; break;

                    // Order matters here. WriteText runs before _table is assigned, so pending
                    // text is written as a normal paragraph rather than queued. The last section
                    // paragraph then gets 2mm space after, separating it from the table.
                    case HtmlTags.table: _build.Clear(); WriteText("HtmlTable"); _table = _section.AddTable(); if (_section.LastParagraph != null) _section.LastParagraph.Format.SpaceAfter = "2mm"; break;
                    // Queues a new row and resets the cell counter for this row.
                    case HtmlTags.tr:    _build.Add($"+row"); _cell = 0; break;
                }
            }
        }

        protected override void EndXmlElement(List<int> path) {
            base.EndXmlElement(path);
            if (_inBody) {
                switch ((HtmlTags)path.Last()) {
                    // Writes the heading text in its own style, then pops the style its opening
                    // tag pushed.
                    case HtmlTags.h1: WriteText(); break;
                    case HtmlTags.h2: WriteText(); break;
                    case HtmlTags.strong:
                        WriteText();
                        if (_table != null) {
                            _build.Add("strong:false");
                        }
                        _bold = false;
                        break;
                    case HtmlTags.b: WriteText(); break;
                    case HtmlTags.p:
                        WriteText(); _paragraph = null; break;
                    case HtmlTags.ul: WriteText(); _paragraph = null; break;
                    case HtmlTags.li: WriteText(); _paragraph = null; break;

                    case HtmlTags.br: break;
                    // The queue is replayed only at this point. Clearing _table and _paragraph
                    // afterwards returns later text to the normal section flow.
                    case HtmlTags.table:
                        CreateTable();
                        _table = null;
                        _paragraph = null;
                        break;
                    // Adds columns until the table has at least as many as the cells counted in
                    // this row, spans included. For example, a td with colspan 2 plus one more td
                    // gives _cell 3, so a two-column table gains a third column.
                    case HtmlTags.tr: 
                        while (_cell>_table.Columns.Count) _table.AddColumn();
                        break;
                    // Flushes the cell's text into the queue, then queues +col. The cell's text
                    // and attributes therefore come before the command that moves on to the next
                    // cell.
                    case HtmlTags.td:
                        WriteText();
                        _build.Add($"+col");
                        _cell++;
                        break;
                    case HtmlTags.a: break;
                    case HtmlTags.font: break;
                }
            }
        }

        /// <summary>
        /// Replays _build against _table, and commands before a +col apply to cell _cell of the
        /// current _row. +col skips the cell plus any cells it merges; for example, MergeRight 1
        /// moves _cell from 0 to 2. It also resets alignment, colour, bold, size and paragraph for
        /// the next cell.
        /// </summary>
        void CreateTable() {
            foreach( string line in _build) {
                switch(line) {
                    case "+row": 
                        _row = _table.AddRow(); 
                        _cell = 0; 
                        _paragraph = null;
                        break;
                    case "+col": 
                        _cell += 1 + _row.Cells[_cell].MergeRight;
                        _paragraph = null;
                        _align = ParagraphAlignment.Left;
                        _color = Colors.Black;
                        _bold = false;
                        _size = 0;
                        break;
                    case "strong:true":
                        _bold = true;
                        break;
                    case "strong:false":
                        _bold = false;
                        break;
                    default:
                        TableAttribute(line);
                        break;
                }
            }
        }

        /// <summary>
        /// Splits at the first tab only, so text containing tabs stays whole in tokens[1]. Names
        /// with no case here, such as border or valign, are ignored.
        /// </summary>
        void TableAttribute(string attr) {
            string[] tokens = attr.Split("\t".ToCharArray(), 2);
            int span = 0;
            switch (tokens[0]) {
                case "bgcolor":
                    _row.Cells[_cell].Shading.Color = GetColor(tokens[1]); 
                    break;
                // colspan n sets MergeRight to n-1. A value that fails to parse, or is 0 or less,
                // leaves the cell unmerged.
                case "colspan":
                    int.TryParse(tokens[1], out span);
                    if (span>0) _row.Cells[_cell].MergeRight = span-1;
                    break;
                // Any other align value keeps the previous alignment.
                case "align":
                    switch(tokens[1]) {
                        case "left": _align = ParagraphAlignment.Left; break;
                        case "center": _align = ParagraphAlignment.Center; break;
                        case "right": _align = ParagraphAlignment.Right; break;
                    }
                    break;
                case "color":
                    _color = GetColor(tokens[1]); 
                    break;
                case "width":
                    break;
                // A failed parse sets _size to 0, because TryParse writes 0 on failure.
                case "size":
                    int.TryParse(tokens[1], out _size);
                    break;
                // The cell's first text creates its paragraph with the alignment known at that
                // moment, so an align queued later for the same cell does not change it. Size is
                // 3mm plus _size; for example, size 2 gives 5mm.
                case "":
                    if (_paragraph == null) {
                        _paragraph = _row.Cells[_cell].AddParagraph();
                        _paragraph.Format.Alignment = _align;
                    }

                    FormattedText ft = _paragraph.AddFormattedText(tokens[1]);
                    ft.Font.Color = _color;
                    ft.Font.Bold = _bold;
                    ft.Size = Unit.FromMillimeter(3+_size);
                    break;
            }
        }

        /// <summary>
        /// Only LF characters are removed. Text is stored without styling, and styling is applied
        /// at flush.
        /// </summary>
        protected override void NodeText(List<int> path, string text) {
            _text.Append(text.Replace("\n",""));
        }

        /// <summary>
        /// Attributes are queued only inside a table. A colspan above 1 also advances _cell by
        /// span-1, so the column count at the closing tr includes merged cells.
        /// </summary>
        protected override void NodeAttribute(List<int> path, string name, string value) {
            if (_table != null) _build.Add(name + "\t" + value);
            int span;
            if (_table != null && name == "colspan" && int.TryParse(value, out span) && span > 1) _cell += span - 1;
        }

        /// <summary>
        /// Parses hex with or without a leading #. A failed parse leaves c at 0, which gives black.
        /// Only the low 24 bits are used; for example, #FF8000 gives R 255, G 128, B 0.
        /// </summary>
        Color GetColor(string value) {
            int c = 0;
            if( value.StartsWith("#") ) {
                int.TryParse(value.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out c);
            } else {
                int.TryParse(value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out c);
            }
            return new Color( (byte)( ( c >> 16 ) & 0xFF), (byte)( ( c >> 8 ) & 0xFF), (byte)( c & 0xFF));
        }

        /// <summary>
        /// _section must be set before reading, because every handler adds content to it.
        /// </summary>
        public void Read(Section section, string html) {
            byte[] buffer = Encoding.UTF8.GetBytes(html);
            MemoryStream memory = new MemoryStream( buffer, false );
            _section = section;
            Read(memory);
        }

        /// <summary>
        /// Adds each HtmlTags name to the dictionary returned by the base. Dictionary.Add throws if
        /// that dictionary already holds one of these names.
        /// </summary>
        protected override Dictionary<string, HtmlTags> GetKnownIdentifier() {
            Dictionary<string, HtmlTags> r = base.GetKnownIdentifier();
            foreach (HtmlTags tag in Enum.GetValues(typeof(HtmlTags))) {
                r.Add(tag.ToString(), tag);
            }
            return r;
        }

        /// <summary>
        /// Flushes pending text in the style on top of the stack, then pops that style. Inside a
        /// table the text is queued as a command, and the style is popped before the return.
        /// </summary>
        void WriteText() {
            if (_text.Length > 0) {
                if (_table != null) {
                    _build.Add("\t" + _text.ToString());
                    _text.Clear();
                    if (_style.Count > 1) _style.RemoveAt(_style.Count - 1);
                    return;
                } else {
                    if (_paragraph == null) {
                        _paragraph = _section.AddParagraph();
                        _paragraph.Format.SpaceBefore = "2mm";
                    }

                    FormattedText format = _paragraph.AddFormattedText(_text.ToString());
                    switch (_style.Last()) {
                        case "HtmlH1":
                            format.Color = new Color(65, 166, 42);
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "5mm";
                            break;
                        case "HtmlH2":
                            format.Color = new Color(66, 66, 66);
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "4mm";
                            break;
                        case "HtmlBold":
                            format.Color = Colors.Black;
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                        case "HtmlNormal":
                            format.Color = Colors.Black;
                            format.Bold = false;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                        // Uses _color and _bold, which after CreateTable still hold the state of
                        // the last replayed cell.
                        case "HtmlTable":
                            format.Color = _color;
                            format.Bold = _bold;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                    }
                    _text.Clear();
                }
            }
            // Never pops the bottom entry, so HtmlNormal survives closing tags that have no
            // matching push.
            if (_style.Count > 1) _style.RemoveAt(_style.Count - 1);
        }

        /// <summary>
        /// Flushes pending text in the current style, then pushes newStyle for the text that
        /// follows. Inside a table the style is pushed before the return.
        /// </summary>
        void WriteText(string newStyle) {
            if (_text.Length > 0) {
                if (_table != null) {
                    _build.Add("\t" + _text.ToString());
                    _text.Clear();
                    _style.Add(newStyle);
                    return;
                } else {
                    if (_paragraph == null) {
                        _paragraph = _section.AddParagraph();
                        _paragraph.Format.SpaceBefore = "2mm";
                    }

                    FormattedText format = _paragraph.AddFormattedText(_text.ToString());
                    // The run is styled by the style being left, not by newStyle, which applies
                    // only to text buffered afterwards.
                    switch (_style.Last()) {
                        case "HtmlH1":
                            format.Color = new Color(65, 166, 42);
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "5mm";
                            break;
                        case "HtmlH2":
                            format.Color = new Color(66, 66, 66);
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "4mm";
                            break;
                        case "HtmlBold":
                            format.Color = Colors.Black;
                            format.Bold = true;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                        case "HtmlNormal":
                            format.Color = Colors.Black;
                            format.Bold = false;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                        case "HtmlTable":
                            format.Color = Colors.Black;
                            format.Bold = false;
                            format.Underline = Underline.None;
                            format.Size = "3mm";
                            break;
                    }
                    _text.Clear();
                }
            }
            _style.Add(newStyle);
        }
    }

    /// <summary>
    /// Holds a style name, a bold flag and foreground and background colours, with no behaviour of
    /// its own.
    /// </summary>
    class TextFormat {
        public string Style { get; set; }
        public bool Bold { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        public TextFormat() {
        }
    }
}
