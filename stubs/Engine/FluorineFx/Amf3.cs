// Stand-in for FluorineFx's AMF3 reader and writer: the AMF3 encoding of one value (undefined, null, bool, int, double, string, array, object) with its string, object and traits reference tables.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace FluorineFx.AMF3
{
    internal sealed class Amf3Writer
    {
        private readonly ByteArray _b;
        private readonly Dictionary<string, int> _strings = new Dictionary<string, int>();
        private readonly Dictionary<object, int> _objects = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private bool _traitsSent;

        public Amf3Writer(ByteArray b) { _b = b; }

        public void Write(object v)
        {
            if (v == null) { Marker(0x01); return; }
            if (v is bool) { Marker((bool)v ? (byte)0x03 : (byte)0x02); return; }
            if (v is string) { Marker(0x06); Str((string)v); return; }
            if (v is IDictionary) { Marker(0x0A); if (!Ref(v)) Dict((IDictionary)v); return; }
            if (v is IList) { Marker(0x09); if (!Ref(v)) List((IList)v); return; }
            if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long)
            {
                long n = Convert.ToInt64(v);
                if (n >= -0x10000000 && n <= 0x0FFFFFFF)
                {
                    Marker(0x04);
                    U29((int)n & 0x1FFFFFFF);
                    return;
                }
            }
            Marker(0x05);
            Span<byte> d = stackalloc byte[8];
            BinaryPrimitives.WriteDoubleBigEndian(d, Convert.ToDouble(v));
            _b.Put(d);
        }

        // An anonymous dynamic object; its traits go inline once and by reference after that.
        private void Dict(IDictionary d)
        {
            if (_traitsSent)
            {
                U29(0x01);
            }
            else
            {
                U29(0x0B);
                Str(string.Empty);
                _traitsSent = true;
            }
            foreach (DictionaryEntry e in d)
            {
                Str(e.Key.ToString());
                Write(e.Value);
            }
            Str(string.Empty);
        }

        private void List(IList l)
        {
            U29((l.Count << 1) | 1);
            Str(string.Empty);
            foreach (object o in l)
            {
                Write(o);
            }
        }

        private bool Ref(object o)
        {
            int i;
            if (_objects.TryGetValue(o, out i))
            {
                U29(i << 1);
                return true;
            }
            _objects[o] = _objects.Count;
            return false;
        }

        private void Str(string s)
        {
            int i;
            if (s.Length == 0)
            {
                U29(0x01);
            }
            else if (_strings.TryGetValue(s, out i))
            {
                U29(i << 1);
            }
            else
            {
                _strings[s] = _strings.Count;
                byte[] utf = Encoding.UTF8.GetBytes(s);
                U29((utf.Length << 1) | 1);
                _b.Put(utf);
            }
        }

        private void Marker(byte m) { _b.WriteByte(m); }

        private void U29(int v)
        {
            if (v < 0x80) { _b.Put(new byte[] { (byte)v }); }
            else if (v < 0x4000) { _b.Put(new byte[] { (byte)(v >> 7 | 0x80), (byte)(v & 0x7F) }); }
            else if (v < 0x200000) { _b.Put(new byte[] { (byte)(v >> 14 | 0x80), (byte)(v >> 7 | 0x80), (byte)(v & 0x7F) }); }
            else { _b.Put(new byte[] { (byte)(v >> 22 | 0x80), (byte)(v >> 15 | 0x80), (byte)(v >> 8 | 0x80), (byte)v }); }
        }
    }

    internal sealed class Amf3Reader
    {
        private readonly ByteArray _b;
        private readonly List<string> _strings = new List<string>();
        private readonly List<object> _objects = new List<object>();
        private readonly List<KeyValuePair<string[], bool>> _traits = new List<KeyValuePair<string[], bool>>();

        public Amf3Reader(ByteArray b) { _b = b; }

        // Objects come back as ASObject, dense arrays as ArrayList, integers as int.
        public object Read()
        {
            byte m = _b.ReadUnsignedByte();
            switch (m)
            {
                case 0x00:
                case 0x01: return null;
                case 0x02: return false;
                case 0x03: return true;
                case 0x04: return (U29() << 3) >> 3;
                case 0x05: return BinaryPrimitives.ReadDoubleBigEndian(_b.Take(8));
                case 0x06: return Str();
                case 0x09: return Array();
                case 0x0A: return Obj();
                // Markers other than these throw here, unlike FluorineFx, which also reads dates,
                // XML and byte arrays.
                default: throw new NotSupportedException("AMF3 marker 0x" + m.ToString("X2"));
            }
        }

        private object Array()
        {
            int h = U29();
            if ((h & 1) == 0)
            {
                return _objects[h >> 1];
            }
            int dense = h >> 1;
            string key = Str();
            if (key.Length == 0)
            {
                ArrayList list = new ArrayList(dense);
                _objects.Add(list);
                for (int i = 0; i < dense; i++)
                {
                    list.Add(Read());
                }
                return list;
            }
            ASObject o = new ASObject();
            _objects.Add(o);
            for (; key.Length > 0; key = Str())
            {
                o[key] = Read();
            }
            for (int i = 0; i < dense; i++)
            {
                o[i.ToString()] = Read();
            }
            return o;
        }

        private object Obj()
        {
            int h = U29();
            if ((h & 1) == 0)
            {
                return _objects[h >> 1];
            }
            KeyValuePair<string[], bool> traits;
            if ((h & 2) == 0)
            {
                traits = _traits[h >> 2];
            }
            else
            {
                if ((h & 4) != 0)
                {
                    // FluorineFx reads externalizable objects through the registered class; this
                    // reader throws instead.
                    throw new NotSupportedException("AMF3 externalizable object");
                }
                // The class name is read and dropped, so every object comes back as an ASObject,
                // whereas FluorineFx can map a registered alias to its class.
                Str();
                string[] names = new string[h >> 4];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = Str();
                }
                traits = new KeyValuePair<string[], bool>(names, (h & 8) != 0);
                _traits.Add(traits);
            }
            ASObject o = new ASObject();
            _objects.Add(o);
            foreach (string name in traits.Key)
            {
                o[name] = Read();
            }
            if (traits.Value)
            {
                for (string key = Str(); key.Length > 0; key = Str())
                {
                    o[key] = Read();
                }
            }
            return o;
        }

        private string Str()
        {
            int h = U29();
            if ((h & 1) == 0)
            {
                return _strings[h >> 1];
            }
            if (h == 1)
            {
                return string.Empty;
            }
            string s = Encoding.UTF8.GetString(_b.Take(h >> 1));
            _strings.Add(s);
            return s;
        }

        private int U29()
        {
            int v = 0;
            for (int i = 0; i < 3; i++)
            {
                byte c = _b.ReadUnsignedByte();
                if (c < 0x80)
                {
                    return v << 7 | c;
                }
                v = v << 7 | (c & 0x7F);
            }
            return v << 8 | _b.ReadUnsignedByte();
        }
    }
}
