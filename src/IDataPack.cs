/*
 * A message packet contract: parse from arguments or from type, result and an AMF3 body; generate
 * bytes, optionally compressed.
 */
using System.Collections;using System;

public interface IDataPack
{
    void parse(params object[] _args);

    void parse(ushort msgType = 0, ushort msgResult = 0, FluorineFx.AMF3.ByteArray msgBody = null);

    byte[] generate(bool _compress = false);

    string tostring();


    short type();

    short result();

    FluorineFx.AMF3.ByteArray body();

    string infostr();
}
