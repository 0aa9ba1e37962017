/*
 * Abstract base for LCM message types, requiring subclasses to supply encoding and recursive
 * decode and encode.
 */
using LCM.LCM;

namespace Obnotia.Message
{
		public abstract class LcmBase : LCMEncodable
		{

				public LcmBase ()
				{

						
				}


				public abstract void Encode (LCMDataOutputStream outs);

			public abstract void _decodeRecursive (LCMDataInputStream ins);

				public abstract void _encodeRecursive (LCMDataOutputStream outs);
		}
}
