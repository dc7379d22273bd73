/*
 * Replays a recorded sequence of editing commands from an XML session file against the shared
 * Setup.graphicsBridge and, for added shapes, Setup.Preview. The constructor walks the COMMAND
 * elements under SESSION and turns each NAME into a numeric id. It then dispatches to a Replay
 * method, which pulls that command's typed arguments through the Read helpers and forwards them,
 * and finally closes the COMMAND. All helpers advance the single forward-only _reader, so each
 * Replay method must consume exactly its command's arguments in file order. Replay stops at the
 * first exception, which includes reaching the closing SESSION tag.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom;
using System.CodeDom.Compiler;

/// <summary>
/// Replays a session file by reading each COMMAND in order and passing its arguments to
/// Setup.graphicsBridge. Reading happens entirely inside the constructor.
/// </summary>
class SessionReader
{
    /// <summary>
    /// Each ReadStartElement, ReadString or ReadEndElement call moves this reader forward, so the
    /// order of calls across the constructor and helpers is what defines the expected file layout.
    /// </summary>
    private XmlReader _reader;

    /// <summary>
    /// mustDesign only changes what happens before an add-shape command. Nothing is returned; all
    /// effects are the bridge and preview calls made while reading.
    /// </summary>
    public SessionReader(string file, bool mustDesign)
    {
        try {
            // With XmlResolver set to null, external resources referenced by the file are not
            // resolved.
            _reader = new XmlTextReader(file) { XmlResolver = null };
            // If the root is not SESSION, this throws straight into the catch and nothing is
            // replayed.
            _reader.ReadStartElement("SESSION");

            // There is no break: the loop ends only by an exception, normally when
            // ReadStartElement("COMMAND") meets the closing SESSION tag instead of another
            // COMMAND.
            while(true) {
                _reader.ReadStartElement("COMMAND");
                // NAME and then SIGNATURE must be the first two children of each COMMAND, in this
                // order.
                _reader.ReadStartElement("NAME");
                string name = _reader.ReadString();
                _reader.ReadEndElement();

                _reader.ReadStartElement("SIGNATURE");
                // ops holds one letter per argument type and is only consulted for ids that have
                // no Replay method.
                string ops = _reader.ReadString();
                _reader.ReadEndElement();

                // id stays -1 when NAME is seven characters or shorter.
                int id = -1;
                if(name.Length > "command".Length) {
                    // The first seven characters are skipped whatever they are, so "command12"
                    // gives "12". The suffix is parsed as a double and truncated, so "12.9" also
                    // gives 12, and a non-numeric suffix throws and ends the replay.
                    string sid = name.Substring("command".Length, name.Length - "command".Length);
                    id = (int)XmlConvert.ToDouble(sid);
                }

                // In design mode the preview is reset before every shape is added, ahead of the
                // shape's own values being applied.
                if(mustDesign && id == GraphicsBridge.CommandAddShapeFromOutline) {
                    Setup.Preview.ResetView(false, false, false);
                    Setup.Preview.Refresh();
                }

                // Known ids ignore ops; each branch's Replay method reads its arguments in its own
                // fixed order.
                if(id == GraphicsBridge.CommandResetState) {
                    ReplayResetState();
                }
                else if(id == GraphicsBridge.CommandSetRotation) {
                    ReplaySetRotation();
                }
                else if(id == GraphicsBridge.CommandRemoveGroup) {
                    ReplayRemoveGroup();
                }
                else if(id == GraphicsBridge.CommandSetCurrentShape) {
                    ReplaySetCurrentShape();
                }
                else if(id == GraphicsBridge.CommandAddShapeFromOutline) {
                    ReplayAddShapeFromOutline();
                }
                else if(id == GraphicsBridge.CommandRemoveShape) {
                    ReplayRemoveShape();
                }
                else if(id == GraphicsBridge.CommandSetCurrentGroup) {
                    ReplaySetCurrentGroup();
                }
                else if(id == GraphicsBridge.CommandSetOperator) {
                    ReplaySetOperator();
                }
                else if(id == GraphicsBridge.CommandSetResolution) {
                    ReplaySetResolution();
                }
                else if(id == GraphicsBridge.CommandSetOutline) {
                    ReplaySetOutline();
                }
                else if(id == GraphicsBridge.CommandSetColor) {
                    ReplaySetColor();
                }
                else if(id == GraphicsBridge.CommandSetTranslation) {
                    ReplaySetTranslation();
                }
                else if(id == GraphicsBridge.CommandSetSize) {
                    ReplaySetSize();
                }
                else if(id == GraphicsBridge.CommandSetStretching) {
                    ReplaySetStretching();
                }
                else if(id == GraphicsBridge.CommandSetXSwivel) {
                    ReplaySetXSwivel();
                }
                else if(id == GraphicsBridge.CommandSetYSwivel) {
                    ReplaySetYSwivel();
                }
                else if(id == GraphicsBridge.CommandSetMirror) {
                    ReplaySetMirror();
                }
                else if(id == GraphicsBridge.CommandSetMirrorShift) {
                    ReplaySetMirrorShift();
                }
                else if(id == GraphicsBridge.CommandSetMirrorAxis) {
                    ReplaySetMirrorAxis();
                }
                else if(id == GraphicsBridge.CommandSetEmbossMap) {
                    ReplaySetEmbossMap();
                }
                else if(id == GraphicsBridge.CommandSetEmbossFront) {
                    ReplaySetEmbossFront();
                }
                else if(id == GraphicsBridge.CommandSetEmbossBack) {
                    ReplaySetEmbossBack();
                }
                else {
                    // For an unknown id, each letter reads and discards one argument so the reader
                    // can reach the COMMAND end tag; for example, "iF" skips an INT and then a
                    // FLOAT_VECTOR.
                    for(int i=0; i<ops.Length; i++) {
                        string s = ops.Substring(i,1);
                        if(s.Equals("i")) {
                            ReadInt();
                        }
                        else if(s.Equals("b")) {
                            ReadBool();
                        }
                        else if(s.Equals("f")) {
                            ReadFloat();
                        }
                        else if(s.Equals("F")) {
                            ReadFloatVector();
                        }
                        else if(s.Equals("Y")) {
                            ReadByteVector();
                        }
                        else {
                            // An unrecognised letter consumes nothing, and the loop carries on
                            // with the next letter.
                            MessageBox.Show(MenuStrings.Get(MenuStrings.MsgReadError));
                        }
                    }

                    // This message appears once per unknown command even when all its arguments
                    // were skipped without trouble.
                    MessageBox.Show(MenuStrings.Get(MenuStrings.MsgReadError));
                }

                // Closes COMMAND; if the branch read fewer or more elements than the file holds,
                // this throws and ends the replay.
                _reader.ReadEndElement();
            }
        }
        catch {
            // Every exception, including the normal end of the session, lands here; the reader is
            // closed and the constructor returns without reporting anything.
            _reader.Close();
        }
    }

    private float ReadFloat()
    {
        _reader.ReadStartElement("FLOAT");

        // XmlConvert uses XML number format independent of the current culture, so the decimal
        // separator is always a dot; the double is then narrowed to float.
        float val = (float)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        return val;
    }

    private int ReadInt()
    {
        _reader.ReadStartElement("INT");

        // The value is parsed as a double and then truncated toward zero, so "3.9" gives 3 and
        // "-2.5" gives -2.
        int val = (int)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        return val;
    }

    private bool ReadBool()
    {
        _reader.ReadStartElement("BOOL");

        int val = (int)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        // Any value whose integer part is nonzero is true; "0.5" truncates to 0 and gives false.
        return val != 0;
    }

    private float[] ReadFloatVector()
    {
        _reader.ReadStartElement("FLOAT_VECTOR");

        // The element count comes first as an INT. A count of 0 gives an empty array, and a
        // negative count throws when the array is created.
        int count = ReadInt();
        float[] arr = new float[count];
        for(int i=0; i<count; i++) {
            arr[i] = ReadFloat();
        }

        _reader.ReadEndElement();

        return arr;
    }

    private byte[] ReadByteVector()
    {
        _reader.ReadStartElement("BYTE_VECTOR");

        int count = ReadInt();

        _reader.ReadStartElement("BYTES");

        byte[] arr = new byte[count];

        string line = _reader.ReadString();
        // The text must hold at least 2*count characters or the indexing throws; extra characters
        // are ignored.
        for(int i=0; i<count; i++) {
            // Each byte is two hex characters with the high digit first, so "3F" gives 3*16+15 =
            // 63.
            char lo = line[i*2+1];
            char hi = line[i*2];
            int lov = 0;
            if(lo >= '0' && lo <= '9') {
                lov = lo - '0';
            }
            // Only uppercase A-F are recognised; any other character, lowercase included, counts
            // as 0, so "3f" gives 48.
            if(lo >= 'A' && lo <= 'F') {
                lov = lo - 'A' + 10;
            }
            int hiv = 0;
            if(hi >= '0' && hi <= '9') {
                hiv = hi - '0';
            }
            if(hi >= 'A' && hi <= 'F') {
                hiv = hi - 'A' + 10;
            }
            int val = lov + hiv * 16;
            arr[i] = (byte)val;
        }

        // The first end tag closes BYTES and the next one closes BYTE_VECTOR.
        _reader.ReadEndElement();

        _reader.ReadEndElement();

        return arr;
    }

    private void ReplayResetState()
    {
        Setup.graphicsBridge.ResetState();
    }

    private void ReplaySetRotation()
    {
        // The four rotation parts are stored in w, x, y, z order, which is also SetRotation's
        // argument order.
        float w = ReadFloat();
        float x = ReadFloat();
        float y = ReadFloat();
        float z = ReadFloat();

        Setup.graphicsBridge.SetRotation(w, x, y, z);
    }

    private void ReplayRemoveGroup()
    {
        Setup.graphicsBridge.RemoveGroup();
    }

    private void ReplaySetCurrentShape()
    {
        int shape = ReadInt();
        Setup.graphicsBridge.SetCurrentShape(shape);
    }

    private void ReplayAddShapeFromOutline()
    {
        // count is its own INT and is passed on unchanged; it is not checked against the lengths
        // of xs and ys.
        int count = ReadInt();
        float[] xs = ReadFloatVector();
        float[] ys = ReadFloatVector();
        float w = ReadFloat();
        float x = ReadFloat();
        float y = ReadFloat();
        float z = ReadFloat();

        // The shape's rotation is handed to the preview as well, before the model adds the shape.
        Quaternion rotation = new Quaternion();
        rotation.W = w;
        rotation.X = x;
        rotation.Y = y;
        rotation.Z = z;

        // The preview receives the rotation before the bridge call, so it already holds it when
        // the shape is added.
        Setup.Preview.SetCurrentRotation(rotation);

        // The bridge gets the same four values as separate floats rather than the Quaternion.
        Setup.graphicsBridge.AddShapeFromOutline(count, xs, ys, w, x, y, z);
    }

    private void ReplayRemoveShape()
    {
        Setup.graphicsBridge.RemoveShape();
    }

    private void ReplaySetCurrentGroup()
    {
        int group = ReadInt();
        Setup.graphicsBridge.SetCurrentGroup(group);
    }

    private void ReplaySetOperator()
    {
        int operatorIndex = ReadInt();
        Setup.graphicsBridge.SetOperator(operatorIndex);
    }

    private void ReplaySetResolution()
    {
        int resolution = ReadInt();
        Setup.graphicsBridge.SetResolution(resolution);
    }

    private void ReplaySetOutline()
    {
        // As with adding a shape, count is read separately from the two vectors and is not
        // compared with their lengths.
        int count = ReadInt();
        float[] xs = ReadFloatVector();
        float[] ys = ReadFloatVector();

        Setup.graphicsBridge.SetOutline(count, xs, ys);
    }

    private void ReplaySetColor()
    {
        // The three channels are forwarded exactly as read, with no clamping to 0..255.
        int red = ReadInt();
        int green = ReadInt();
        int blue = ReadInt();

        Setup.graphicsBridge.SetColor(red, green, blue);
    }

    private void ReplaySetTranslation()
    {
        float value = ReadFloat();
        Setup.graphicsBridge.SetTranslation(value);
    }

    private void ReplaySetSize()
    {
        float value = ReadFloat();
        Setup.graphicsBridge.SetSize(value);
    }

    private void ReplaySetStretching()
    {
        float value = ReadFloat();
        Setup.graphicsBridge.SetStretching(value);
    }

    private void ReplaySetXSwivel()
    {
        float value = ReadFloat();
        Setup.graphicsBridge.SetXSwivel(value);
    }

    private void ReplaySetYSwivel()
    {
        float value = ReadFloat();
        Setup.graphicsBridge.SetYSwivel(value);
    }

    private void ReplaySetMirror()
    {
        // Because ReadBool is used, any nonzero integer part turns mirroring on.
        bool mirror = ReadBool();
        Setup.graphicsBridge.SetMirror(mirror);
    }

    private void ReplaySetMirrorShift()
    {
        float shift = ReadFloat();
        Setup.graphicsBridge.SetMirrorShift(shift);
    }

    private void ReplaySetMirrorAxis()
    {
        // The axis index is forwarded as read, with no range check here.
        int axis = ReadInt();

        Setup.graphicsBridge.SetMirrorAxis(axis);
    }

    private void ReplaySetEmbossMap()
    {
        // This count is separate from the byte vector's own count, and values always gets count
        // entries however many bytes were read.
        int count = ReadInt();
        byte[] bytes = ReadByteVector();

        // Maps each byte from 0..255 onto -1..1: 0 gives -1, 255 gives 1, and 128 gives about
        // 0.004. count must not exceed the byte count.
        float[] values = new float[count];
        for(int i=0; i<count; i++) {
            values[i] = ((float)bytes[i] / 255.0f) * 2.0f - 1.0f;
        }

        Setup.graphicsBridge.SetEmbossMap(count, values);
    }

    private void ReplaySetEmbossFront()
    {
        // Front and back emboss values arrive as separate commands, each with a single FLOAT
        // argument.
        float front = ReadFloat();
        Setup.graphicsBridge.SetEmbossFront(front);
    }

    private void ReplaySetEmbossBack()
    {
        float back = ReadFloat();
        Setup.graphicsBridge.SetEmbossBack(back);
    }
}
