/*
 * Declares a message contract that encodes itself whole or as nested fields, and decodes nested
 * fields from an input stream.
 */
namespace LCM.LCM
{
    public interface LCMEncodable
    {
        void Encode(LCMDataOutputStream outs);

        void _encodeRecursive(LCMDataOutputStream outs);

        void _decodeRecursive(LCMDataInputStream ins);
    }
}
