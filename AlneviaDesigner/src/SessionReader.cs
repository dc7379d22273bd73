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
    private XmlReader _reader;

    public SessionReader(string file, bool mustDesign)
    {
        try {
            // A null resolver keeps the reader from fetching external resources the file refers
            // to.
            _reader = new XmlTextReader(file) { XmlResolver = null };
            _reader.ReadStartElement("SESSION");

            // This loop has no exit condition. It ends when a read throws, which normally happens
            // when ReadStartElement("COMMAND") meets the closing SESSION tag. A malformed file or
            // a bad argument also stops replay there, with no message.
            while(true) {
                _reader.ReadStartElement("COMMAND");
                _reader.ReadStartElement("NAME");
                string name = _reader.ReadString();
                _reader.ReadEndElement();

                _reader.ReadStartElement("SIGNATURE");
                string ops = _reader.ReadString();
                _reader.ReadEndElement();

                int id = -1;
                // The number after the "command" prefix selects the handler, so "command12" gives
                // 12. The prefix text itself is not checked. A name of seven characters or fewer
                // keeps id -1 and falls into the unknown branch.
                if(name.Length > "command".Length) {
                    string sid = name.Substring("command".Length, name.Length - "command".Length);
                    id = (int)XmlConvert.ToDouble(sid);
                }

                // In design mode the camera cache is reset before every AddObject, ahead of the
                // object's own values being applied.
                if(mustDesign && id == 5) {
                    Setup.CameraCache.ResetView(false, false, false);
                    Setup.CameraCache.Refresh();
                }

                if(id == 1) {
                    Run();
                }
                else if(id == 2) {
                    SetCamera();
                }
                else if(id == 3) {
                    SetPerspective();
                }
                else if(id == 4) {
                    SetSize();
                }
                else if(id == 5) {
                    AddObject();
                }
                else if(id == 6) {
                    Clear();
                }
                else if(id == 7) {
                    Begin();
                }
                else if(id == 8) {
                    End();
                }
                else if(id == 9) {
                    Record();
                }
                else if(id == 10) {
                    SetObjectScale();
                }
                else if(id == 11) {
                    SetObjectColor();
                }
                else if(id == 12) {
                    SetObjectRotationX();
                }
                else if(id == 13) {
                    SetObjectRotationY();
                }
                else if(id == 14) {
                    SetObjectRotationZ();
                }
                else if(id == 15) {
                    SetLightPosition();
                }
                else if(id == 16) {
                    SetObjectWireframe();
                }
                else if(id == 17) {
                    SetObjectCullFace();
                }
                else if(id == 18) {
                    OpenImageFile();
                }
                else if(id == 19) {
                    SetObjectResId();
                }
                else if(id == 37) {
                    SetObjectTextureBytes();
                }
                else if(id == 38) {
                    SetObjectRotationBindingX();
                }
                else if(id == 39) {
                    SetObjectRotationBindingY();
                }
                else {
                    // Unknown commands still consume their arguments, following the SIGNATURE
                    // letters, so the next COMMAND starts at the right element. An unrecognised
                    // letter shows the message without reading anything, and the message also
                    // shows once per unknown command.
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
                            MessageBox.Show(MenuStrings.Get(80));
                        }
                    }

                    MessageBox.Show(MenuStrings.Get(80));
                }

                _reader.ReadEndElement();
            }
        }
        catch {
            _reader.Close();
        }
    }

    private float ReadFloat()
    {
        _reader.ReadStartElement("FLOAT");

        float val = (float)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        return val;
    }

    private int ReadInt()
    {
        _reader.ReadStartElement("INT");

        // The value is parsed as a double and truncated toward zero, so "2.7" gives 2 and "-2.7"
        // gives -2.
        int val = (int)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        return val;
    }

    private bool ReadBool()
    {
        _reader.ReadStartElement("BOOL");

        // Truncation happens before the test, so "0.5" reads as false. Any other non-zero value
        // reads as true.
        int val = (int)XmlConvert.ToDouble(_reader.ReadString());

        _reader.ReadEndElement();

        return val != 0;
    }

    private float[] ReadFloatVector()
    {
        _reader.ReadStartElement("FLOAT_VECTOR");

        // The element count comes first. A negative count throws when the array is created.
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

        // Each byte is two hex characters, high digit first, so "3F" gives 3*16+15 = 63. Only
        // digits and uppercase A to F count; any other character is read as 0. The text must hold
        // at least 2*count characters, or indexing throws and replay stops.
        string line = _reader.ReadString();
        for(int i=0; i<count; i++) {
            char lo = line[i*2+1];
            char hi = line[i*2];
            int lov = 0;
            if(lo >= '0' && lo <= '9') {
                lov = lo - '0';
            }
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

        _reader.ReadEndElement();

        // The first ReadEndElement closes BYTES and this one closes BYTE_VECTOR.
        _reader.ReadEndElement();

        return arr;
    }

    private void Run()
    {
        Setup.graphicsBridge.ResetState();
    }

    private void SetCamera()
    {
        // Arguments are read in the exact order they appear in the file. Reordering these reads
        // shifts every later value.
        float posX = ReadFloat();
        float posY = ReadFloat();
        float posZ = ReadFloat();
        float view = ReadFloat();

        Setup.graphicsBridge.SetColor(posX, posY, posZ, view);
    }

    private void SetPerspective()
    {
        Setup.graphicsBridge.MarkBoundary();
    }

    private void SetSize()
    {
        int res = ReadInt();
        Setup.graphicsBridge.SetIndex(res);
    }

    private void AddObject()
    {
        int smoothType = ReadInt();
        float[] pos = ReadFloatVector();
        float[] color = ReadFloatVector();
        float rotX = ReadFloat();
        float rotY = ReadFloat();
        float animSpeed = ReadFloat();
        float scale = ReadFloat();

        // Quaternion is used here only to carry the object's values to the camera cache, which
        // receives them before the scene adds the object.
        Quaternion param = new Quaternion();
        param.W = rotX;
        param.X = rotY;
        param.Y = animSpeed;
        param.Z = scale;

        Setup.CameraCache.SetCurrentRotation(param);

        Setup.graphicsBridge.DrawQuad(smoothType, pos, color, rotX, rotY, animSpeed, scale);
    }

    private void Clear()
    {
        Setup.graphicsBridge.MarkSegment();
    }

    private void Begin()
    {
        int blendMode = ReadInt();
        Setup.graphicsBridge.SetScale(blendMode);
    }

    private void End()
    {
        int blendMode = ReadInt();
        Setup.graphicsBridge.SetStride(blendMode);
    }

    private void Record()
    {
        int blendMode = ReadInt();
        Setup.graphicsBridge.SetOffset(blendMode);
    }

    private void SetObjectScale()
    {
        int smooth = ReadInt();
        float[] scale = ReadFloatVector();
        float[] color = ReadFloatVector();

        Setup.graphicsBridge.ApplyRange(smooth, scale, color);
    }

    private void SetObjectColor()
    {
        int smooth = ReadInt();
        int stype = ReadInt();
        int smode = ReadInt();

        Setup.graphicsBridge.WriteTriple(smooth, stype, smode);
    }

    private void SetObjectRotationX()
    {
        float fr = ReadFloat();
        Setup.graphicsBridge.SetWeight(fr);
    }

    private void SetObjectRotationY()
    {
        float fr = ReadFloat();
        Setup.graphicsBridge.SetAlpha(fr);
    }

    private void SetObjectRotationZ()
    {
        float fr = ReadFloat();
        Setup.graphicsBridge.SetBeta(fr);
    }

    private void SetLightPosition()
    {
        float fr = ReadFloat();
        Setup.graphicsBridge.SetGamma(fr);
    }

    private void SetObjectWireframe()
    {
        float sz = ReadFloat();
        Setup.graphicsBridge.SetDelta(sz);
    }

    private void SetObjectCullFace()
    {
        bool cull = ReadBool();
        Setup.graphicsBridge.SetFlag(cull);
    }

    private void OpenImageFile()
    {
        float res = ReadFloat();
        Setup.graphicsBridge.SetRatio(res);
    }

    private void SetObjectResId()
    {
        int num = ReadInt();

        Setup.graphicsBridge.SetLevel(num);
    }

    private void SetObjectTextureBytes()
    {
        int smooth = ReadInt();
        byte[] imgBytes = ReadByteVector();

        // Maps each byte from 0..255 onto -1..1: 0 gives -1, 255 gives 1, and 128 gives about
        // 0.004. smooth must not exceed the byte count.
        float[] imgFloats = new float[smooth];
        for(int i=0; i<smooth; i++) {
            imgFloats[i] = ((float)imgBytes[i] / 255.0f) * 2.0f - 1.0f;
        }

        Setup.graphicsBridge.UploadPixels(smooth, imgFloats);
    }

    private void SetObjectRotationBindingX()
    {
        float posX = ReadFloat();
        Setup.graphicsBridge.SetExposure(posX);
    }

    private void SetObjectRotationBindingY()
    {
        float posY = ReadFloat();
        Setup.graphicsBridge.SetOrigin(posY);
    }
}
