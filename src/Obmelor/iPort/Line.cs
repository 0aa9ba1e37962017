/*
 * Abstract list of iPoint values for concrete line types to extend.
 */
using System.Collections.Generic;

namespace Obmelor.iPort
{
   public abstract class Line : List<iPoint>
   {
   }
}
