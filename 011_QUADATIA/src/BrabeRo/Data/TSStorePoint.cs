/*
 * Converts a total-station stored point to and from a framed binary record, and formats it as text
 * or as key/value pairs. ToBytes builds either a raw record or a shorter coordinate record, with
 * each string prefixed by a one-byte length. It wraps the body in an 8-byte header and a trailing
 * XOR checksum. TryParse reads a raw record field by field in exactly the order ToBytes writes it,
 * so the two methods must be changed together. SurType and Relative decide whether the station id,
 * the raw observation and the reference-point fields are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUADATIA.Data;
using static kKeh4jCh3ucnBRCLJk.yUAt3oKqNnskUBmCgX;
namespace BrabeRo.Data
{
    /// <summary>
    /// A stored survey point: coordinates and codes from TSHDPoint, plus prism height, second code
    /// set, description, optional reference points and the raw observation it came from.
    /// </summary>
    public class TSStorePoint : TSHDPoint, IKeyValuPairArrayable
    {        
        /// <summary>
        /// Null for FS_SD and RS_SD points built by TryParse. ToString guards it with ?. but STAId
        /// and ToBytes' raw branch dereference it for other types.
        /// </summary>
        TSRawData _RawData;
        public int STAId
        {
            get { return _RawData.STAID; }
        }
        /// <summary>
        /// Readonly, but the constructor overwrites the FS_SD default, so the value passed in
        /// always wins.
        /// </summary>
        public readonly ObsType SurType = ObsType.FS_SD;
        public double PrismH;
        public double Station;
        public string CtlCode = string.Empty;
        public string Code2 = string.Empty;
        public string Order2 = string.Empty;
        public string Description = string.Empty;
        public bool Relative;
        /// <summary>
        /// Entries stay null until set. ToBytes encodes both entries only for SS_SD or SS_HV points
        /// with Relative true.
        /// </summary>
        public string[] RefPtName = new string[2];
        public TSStorePoint(ObsType type, TSRawData rawdata)
        {
            SurType = type;
            _RawData = rawdata;
        }
        public TSRawData RawData
        {
            get { return _RawData; }
        }
        /// <summary>
        /// The clone refers to the same TSRawData object. It gets its own RefPtName array, filled
        /// element by element.
        /// </summary>
        public override object Clone()
        {
            TSStorePoint copy = new TSStorePoint(this.SurType, this._RawData);
            copy.PointName = this.PointName;
            copy.Xyh = this.Xyh;
            copy.Code = this.Code;
            copy.Order = this.Order;
            copy.PrismH = this.PrismH;
            copy.Station = this.Station;
            copy.Relative = this.Relative;
            copy.CtlCode = this.CtlCode;
            copy.Code2 = this.Code2;
            copy.Order2 = this.Order2;
            copy.Description = this.Description;
            copy.RefPtName[0] = this.RefPtName[0];
            copy.RefPtName[1] = this.RefPtName[1];
            return copy;
        }
        /// <summary>
        /// With asRaw false it gives name, coordinates, code and order, plus both reference names
        /// when Relative. With asRaw true it adds type, raw observation and prism height.
        /// </summary>
        public string ToString(bool asRaw)
        {
            if (!asRaw)
            {
                if (Relative)
                    return PointName + kEA9MqQTs(4398) + Xyh.x.ToString(kEA9MqQTs(4404)) + kEA9MqQTs(4412) + Xyh.y.ToString(kEA9MqQTs(4418)) + kEA9MqQTs(4426) +
                                                   Xyh.h.ToString(kEA9MqQTs(4432)) + kEA9MqQTs(4440) + Code + kEA9MqQTs(4446) + Order + kEA9MqQTs(4452) + RefPtName[0] + kEA9MqQTs(4458) + RefPtName[1];
                else
                    return PointName + kEA9MqQTs(4464) + Xyh.x.ToString(kEA9MqQTs(4470)) + kEA9MqQTs(4478) + Xyh.y.ToString(kEA9MqQTs(4484)) + kEA9MqQTs(4492) +
                                       Xyh.h.ToString(kEA9MqQTs(4498)) + kEA9MqQTs(4506) + Code + kEA9MqQTs(4512) + Order;
            }
            // The second code set is included only for SS_HV and SS_SD. The reference names are
            // appended only when Relative.
            return SurType.ToString() + kEA9MqQTs(4518) + PointName + kEA9MqQTs(4524) + _RawData?.HR.ToString(kEA9MqQTs(4530)) + kEA9MqQTs(4538) + _RawData?.V.ToString(kEA9MqQTs(4544)) + kEA9MqQTs(4552) +
                   _RawData?.SlopeDist.ToString(kEA9MqQTs(4558)) + kEA9MqQTs(4566) + PrismH.ToString(kEA9MqQTs(4572)) + kEA9MqQTs(4580) + Xyh.x.ToString(kEA9MqQTs(4586)) + kEA9MqQTs(4594) + Xyh.y.ToString(kEA9MqQTs(4600)) + kEA9MqQTs(4608) +
                    Xyh.h.ToString(kEA9MqQTs(4614)) + kEA9MqQTs(4622) + Code + kEA9MqQTs(4628) + Order + kEA9MqQTs(4634) + (SurType == ObsType.SS_HV || SurType == ObsType.SS_SD ? CtlCode + kEA9MqQTs(4650) + Code2 + kEA9MqQTs(4656) + Order2 + kEA9MqQTs(4662) : kEA9MqQTs(4640)) + Description + kEA9MqQTs(4668) +
                    (Relative ? RefPtName[0] + kEA9MqQTs(4674) + RefPtName[1] : string.Empty);
        }
        /// <summary>
        /// Keeps at most the first 255 bytes, so the length fits in the single prefix byte written
        /// before each string. For example, a 300-byte field becomes 255 bytes.
        /// </summary>
        private static byte[] CapField(byte[] b)
        {
            return b.Length > 255 ? b.Take(255).ToArray() : b;
        }
        /// <summary>
        /// Truncating PointName and Description changes the object itself, not just the output.
        /// </summary>
        public byte[] ToBytes(bool asRaw)
        {
            //所有点数据包长度不能大于255
            if (this.PointName.Length > 255)
                PointName = PointName.Substring(0, 255);

            List<byte[]> byteList = new List<byte[]>();
            //必须要有的数据
            byte[] ptName = CapField(Encoding.Default.GetBytes(this.PointName));
            byte[] code = CapField(Encoding.Default.GetBytes(this.Code));
            byte[] order = CapField(Encoding.Default.GetBytes(this.Order));
            byte[] refName0 = null, refName1 = null;            
            // refName0 and refName1 are encoded only under the same SS and Relative condition that
            // later writes them, so they are never read while null.
            if (SurType == ObsType.SS_SD || SurType == ObsType.SS_HV)
            {
                if (Relative)
                {
                    refName0 = CapField(Encoding.Default.GetBytes(this.RefPtName[0]));
                    refName1 = CapField(Encoding.Default.GetBytes(this.RefPtName[1]));
                }
            }
            // Coordinate layout: name, x, y and h as 8-byte doubles, code and order. Then, for a
            // relative SS point only, a true byte and the two reference names.
            if (!asRaw)
            {
                byteList.Add(new byte[] { (byte)ptName.Length });
                byteList.Add(ptName);
                byteList.Add(BitConverter.GetBytes(this.Xyh.x));
                byteList.Add(BitConverter.GetBytes(this.Xyh.y));
                byteList.Add(BitConverter.GetBytes(this.Xyh.h));

                byteList.Add(new byte[] { (byte)code.Length });
                byteList.Add(code);
                byteList.Add(new byte[] { (byte)order.Length });
                byteList.Add(order);

                // The Relative byte is written only when it is true, so a non-relative record ends
                // right after order.
                if ((SurType == ObsType.SS_SD || SurType == ObsType.SS_HV) && Relative)
                {
                    byteList.Add(BitConverter.GetBytes(this.Relative));
                    byteList.Add(new byte[] { (byte)refName0.Length });
                    byteList.Add(refName0);
                    byteList.Add(new byte[] { (byte)refName1.Length });
                    byteList.Add(refName1);
                }
            }
            else
            {
                if (this.Description.Length > 255)
                    Description = Description.Substring(0, 255);
                byte[] ctlCode = CapField(Encoding.Default.GetBytes(CtlCode));
                byte[] code2 = CapField(Encoding.Default.GetBytes(Code2));
                byte[] order2 = CapField(Encoding.Default.GetBytes(Order2));
                byte[] desc = CapField(Encoding.Default.GetBytes(Description));

                // Raw layout begins with the type as a 4-byte Int32. TryParse reads this first to
                // decide which optional fields follow.
                byteList.Add(BitConverter.GetBytes((Int32)this.SurType));
                // FS_SD and RS_SD records carry no station id. The same test recurs for the raw
                // observation and in TryParse.
                if (this.SurType != ObsType.FS_SD && this.SurType != ObsType.RS_SD)
                    byteList.Add(BitConverter.GetBytes(_RawData.STAID));
                byteList.Add(new byte[] { (byte)ptName.Length });
                byteList.Add(ptName);
                byteList.Add(BitConverter.GetBytes(this.PrismH));
                byteList.Add(new byte[] { (byte)code.Length });
                byteList.Add(code);
                byteList.Add(new byte[] { (byte)order.Length });
                byteList.Add(order);
                byteList.Add(new byte[] { (byte)ctlCode.Length });
                byteList.Add(ctlCode);
                byteList.Add(new byte[] { (byte)code2.Length });
                byteList.Add(code2);
                byteList.Add(new byte[] { (byte)order2.Length });
                byteList.Add(order2);
                if (this.SurType != ObsType.FS_SD && this.SurType != ObsType.RS_SD)
                {
                    // HR, V and slope distance are taken from _RawData.RawObs, each as an 8-byte
                    // double.
                    byteList.Add(BitConverter.GetBytes(_RawData.RawObs.HR));
                    byteList.Add(BitConverter.GetBytes(_RawData.RawObs.V));
                    byteList.Add(BitConverter.GetBytes(_RawData.RawObs.SlopeDist));
                }
                byteList.Add(BitConverter.GetBytes(this.Xyh.x));
                byteList.Add(BitConverter.GetBytes(this.Xyh.y));
                byteList.Add(BitConverter.GetBytes(this.Xyh.h));

                // For SS types the Relative flag is always written as one byte. The reference
                // names follow only when it is true.
                if (SurType == ObsType.SS_SD || SurType == ObsType.SS_HV)
                {
                    byteList.Add(BitConverter.GetBytes(this.Relative));
                    if (Relative)
                    {
                        byteList.Add(new byte[] { (byte)refName0.Length });
                        byteList.Add(refName0);
                        byteList.Add(new byte[] { (byte)refName1.Length });
                        byteList.Add(refName1);
                    }
                }
                // The description is always the last field of the raw body.
                byteList.Add(new byte[] { (byte)desc.Length });
                byteList.Add(desc);
            }

            // Sums the encoded field sizes to get the body length.
            int len = 0;
            foreach (byte[] bt in byteList)
                len += bt.Length;

            // The block is header (8) + body + checksum (1) = len + 9, and the length field stores
            // that whole size. For example, a 40-byte body gives packLen 45, a 49-byte block and a
            // stored length of 49.
            int packLen = len + 5;
            byte[] blk = new byte[packLen + 4];
            int pos = 0;

            // These four bytes are a fixed record header. Byte 3 is the record kind, 1 for the raw
            // layout and 2 for the other, and TryParse reads a body only when it is 1.
            blk[0] = 170;
            blk[1] = 51;
            blk[2] = 21;
            blk[3] = (byte)(asRaw ? 1 : 2);

            // Bytes 4 to 7 hold the total block length as an Int32, in the machine's byte order
            // via BitConverter.
            Array.Copy(BitConverter.GetBytes(packLen + 4), 0, blk, 4, 4);

            // The body starts after the 8 header bytes.
            pos += 8;

            foreach (byte[] elem in byteList)
            {
                Array.Copy(elem, 0, blk, pos, elem.Length);
                pos += elem.Length;                
            }

            // XOR of every byte before the last, stored in the last byte. A reader can recompute
            // it over the same range and compare.
            byte checkSum = 0;
            for (int i = 0; i < blk.Length - 1; i++)
            {
                checkSum ^= blk[i];
            }
            blk[blk.Length - 1] = checkSum;
            return blk;
        }
        /// <summary>
        /// s is the offset of the record's first header byte. This always returns true. For any
        /// kind byte other than 1, pt gets FS_SD, null raw data, empty strings and zero
        /// coordinates.
        /// </summary>
        public static bool TryParse(byte[] bs, int s, out TSStorePoint pt)
        {
            int staid = -1;
            ObsType surType = ObsType.FS_SD;
            string ptname = string.Empty, code = string.Empty, order = string.Empty;
            string ctlCode = string.Empty, code2 = string.Empty, order2 = string.Empty;
            double ph = 0;
            string refPtName0 = string.Empty, refPtName1 = string.Empty;
            string desc = string.Empty;
            // Defaults used for any field the record does not contain.
            HR_V_SD raw = new HR_V_SD();
            XYH xyh = new XYH();
            bool relative = false;

            // Size of the fixed header (four marker bytes plus the length Int32) that precedes the
            // body.
            const int FEATURELEN = 8;
            int len = 0;
            byte markType = bs[s + 3];
            if (markType == 1)
            {
                int pos = s + FEATURELEN;

                // Reads the type first, because it decides whether a station id and a raw
                // observation are present.
                surType = (ObsType)BitConverter.ToInt32(bs, pos);
                pos += 4;
                if (surType != ObsType.FS_SD && surType != ObsType.RS_SD)
                {
                    staid = BitConverter.ToInt32(bs, pos);
                    pos += 4;
                }
                // Each string is read as a length byte followed by that many bytes in
                // Encoding.Default, matching CapField's 255-byte limit.
                len = bs[pos];
                pos++;
                ptname = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                ph = BitConverter.ToDouble(bs, pos);
                pos += 8;
                len = bs[pos];
                pos++;
                code = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                len = bs[pos];
                pos++;
                order = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                len = bs[pos];
                pos++;
                ctlCode = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                len = bs[pos];
                pos++;
                code2 = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                len = bs[pos];
                pos++;
                order2 = Encoding.Default.GetString(bs, pos, len);
                pos += len;
                if (surType != ObsType.FS_SD && surType != ObsType.RS_SD)
                {
                    raw.HR = BitConverter.ToDouble(bs, pos);
                    pos += 8;
                    raw.V = BitConverter.ToDouble(bs, pos);
                    pos += 8;
                    raw.SlopeDist = BitConverter.ToDouble(bs, pos);
                    pos += 8;
                }

                xyh.x = BitConverter.ToDouble(bs, pos);
                pos += 8;
                xyh.y = BitConverter.ToDouble(bs, pos);
                pos += 8;
                xyh.h = BitConverter.ToDouble(bs, pos);
                pos += 8;
                // Only SS_HV and SS_SD records have the Relative byte, and reference names only
                // when it is true.
                if (surType == ObsType.SS_HV || surType == ObsType.SS_SD)
                {
                    relative = BitConverter.ToBoolean(bs, pos);
                    pos += 1;
                    if (relative)
                    {
                        len = bs[pos];
                        pos++;
                        refPtName0 = Encoding.Default.GetString(bs, pos, len);
                        pos += len;
                        len = bs[pos];
                        pos++;
                        refPtName1 = Encoding.Default.GetString(bs, pos, len);
                        pos += len;
                    }
                }
                // The description is read last, matching its position in ToBytes.
                len = bs[pos];
                pos++;
                desc = Encoding.Default.GetString(bs, pos, len);
            }

            // Only types that carry a station id and raw observation get a TSRawData. FS_SD and
            // RS_SD points keep null raw data.
            if (surType != ObsType.FS_SD && surType != ObsType.RS_SD)
                pt = new TSStorePoint(surType, new TSRawData(raw, staid));
            else
                pt = new TSStorePoint(surType, null);
            pt.PointName = ptname;
            pt.PrismH = ph;
            pt.Code = code;
            pt.Order = order;
            pt.CtlCode = ctlCode;
            pt.Code2 = code2;
            pt.Order2 = order2;
            pt.Xyh = xyh;
            // When relative is false, RefPtName keeps its default two null entries.
            if (relative)
            {
                pt.Relative = true;
                pt.RefPtName = new string[2] { refPtName0, refPtName1 };
            }
            pt.Description = desc;
            return true;
        }

        /// <summary>
        /// Both branches return eight pairs in the same order, so consumers can index by position.
        /// In the non-relative branch the two reference values are null.
        /// </summary>
        public KeyValuePair<string, object>[] ToKeyValuePairArray()
        {
            if (Relative)
            {
                return new KeyValuePair<string, object>[]{                                  
                    new KeyValuePair<string, object>(kEA9MqQTs(4680), PointName),
                    new KeyValuePair<string, object>(kEA9MqQTs(4702), Xyh.x),
                    new KeyValuePair<string, object>(kEA9MqQTs(4708), Xyh.y),
                    new KeyValuePair<string, object>(kEA9MqQTs(4714), Xyh.h),
                    new KeyValuePair<string, object>(kEA9MqQTs(4720), Code),
                    new KeyValuePair<string, object>(kEA9MqQTs(4732), Order),
                    new KeyValuePair<string, object>(kEA9MqQTs(4746), RefPtName[0]),
                    new KeyValuePair<string, object>(kEA9MqQTs(4762), RefPtName[1])
                    };
            }
            else
            {
                return new KeyValuePair<string, object>[]{                                  
                    new KeyValuePair<string, object>(kEA9MqQTs(4778), PointName),
                    new KeyValuePair<string, object>(kEA9MqQTs(4800), Xyh.x),
                    new KeyValuePair<string, object>(kEA9MqQTs(4806), Xyh.y),
                    new KeyValuePair<string, object>(kEA9MqQTs(4812), Xyh.h),
                    new KeyValuePair<string, object>(kEA9MqQTs(4818), Code),
                    new KeyValuePair<string, object>(kEA9MqQTs(4830), Order),
                    new KeyValuePair<string, object>(kEA9MqQTs(4844), null),
                    new KeyValuePair<string, object>(kEA9MqQTs(4860), null)
                    };
            }
        }
    }
}
