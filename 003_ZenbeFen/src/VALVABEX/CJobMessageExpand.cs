/*
 * Wraps a category, a message and an expand flag in a clsAsyncJob built with the given callback
 * delegate; the three values are fixed at construction and can be read only inside the assembly.
 */
using ZenbeFen.JobManager;

namespace VALVABEX
{
	public class CJobMessageExpand : clsAsyncJob
	{
		private CCategoryData	_cat		= null;
		private CMessageData	_msg		= null;
		private bool			_bExpand	= false;

		public CJobMessageExpand(delAsyncJobExecute cb, CCategoryData cat, CMessageData msg, bool bExpand)
			: base(0,null,cb)
		{
			_cat	= cat;
			_msg	= msg;
			_bExpand= bExpand;
		}

		internal CCategoryData Category
		{
			get{return _cat;}
		}
		internal CMessageData Message
		{
			get{return _msg;}
		}
		internal bool Expand
		{
			get{return _bExpand;}
		}
	}
}
