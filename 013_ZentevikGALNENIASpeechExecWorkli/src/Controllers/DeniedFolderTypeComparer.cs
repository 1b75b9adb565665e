/*
 * Two types count as equal when their full names match ignoring case, or when the first implements
 * an interface named after the second.
 */
using System;
using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    class DeniedFolderTypeComparer : EqualityComparer<Type>
    {
        public override bool Equals(Type x, Type y)
        {
	  return string.Compare(x.ToString(), y.ToString(), true) == 0 ||
	    x.GetInterface(y.Name) != null;
        }

        public override int GetHashCode(Type obj)
        {
	  return obj.ToString().ToLower().GetHashCode();
        }
    }
}
