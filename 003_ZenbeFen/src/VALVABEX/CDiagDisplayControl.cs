/*
 * Shows a header and, beneath it, either the "good" category control or the stack of value
 * category controls, depending on whether any diagnostic message is active. Initialize must
 * succeed first: it loads CDiagnosticData, creates the job manager, subscribes to every category,
 * creates one CParameterObserver per distinct VarId and builds the category controls. Category
 * message events and expand requests are not applied directly; they are queued as jobs and run
 * through ExecuteCall. ExecuteJobMessageUpdate advances a three-state machine, switches between
 * the good view and the category view, and expands the active message with the lowest OrderId.
 * MoveSubControls then restacks the controls and reports the new size through OnInnerSizeChanged.
 */
using System;
using System.Collections;

namespace VALVABEX {
	/// <summary>
	/// Displays the diagnostic categories and their messages.
	/// </summary>
	public class CDiagDisplayControl : System.Windows.Forms.UserControl, ZenbeFen.GenericUI.Framework.Interface.IReleasable {//***LocStr:ok
		private System.Windows.Forms.Panel panelHead;
		private System.Windows.Forms.Label labelHead;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raised at the end of MoveSubControls with the control's width and the total stacked
		/// height, after layout has resumed.
		/// </summary>
		internal delegate void InnerSizeChanged(System.Drawing.Size size);
		internal event InnerSizeChanged OnInnerSizeChanged;

		/// <summary>
		/// Fallback language used by LangText when the requested language tag is missing or yields
		/// empty text.
		/// </summary>
		internal const string _csLangIdDefault = "en";//***LocStr:ok Language identifier fix!
		/// <summary>
		/// Inside a text, a doubled separator stands for a literal separator; GetLangTextFrom skips
		/// it while scanning and then collapses it to one.
		/// </summary>
		internal const string _csLangIdSeparator = "|";//***LocStr:ok Language identifier separator!

		/// <summary>
		/// Constructor
		/// </summary>
		public CDiagDisplayControl() {
			InitializeComponent();
		}

		/// <summary>
		/// Clearing _JobManager first means later category events and expand requests queue
		/// nothing. Child Release exceptions are swallowed so one failing child does not stop the
		/// rest. Dispose(true) calls this as well, and the null checks make a repeated call
		/// harmless.
		/// </summary>
		public virtual void Release() {
			OnInnerSizeChanged = null;
			_JobManager = null;
			_FdtJobExecuter = null;
			if (_htObservers != null) {
				foreach (CParameterObserver observer in _htObservers.Values) {
					observer.Release();
				}
				_htObservers.Clear();
				_htObservers = null;
			}
			if (_CDiagData != null) {
				CCategoryData[] cd = _CDiagData.Categories;
				if (cd != null) {
					foreach(CCategoryData category in cd) {
						if (category != null) {
							category.OnCategoryMessageUpdate -= new CCategoryData.CategoryMessageUpdate(this.CategoryMessageUpdateCall);
						}
					}
				}
			}
			if (!IsDisposed) {
				// Controls and components are copied into one list so every releasable child is
				// visited in a single loop.
				ArrayList al = new ArrayList(Controls);
				if (components != null) {
					al.AddRange(components.Components);
				}
				foreach (object obj in al) {
					if (obj is ZenbeFen.GenericUI.Framework.Interface.IReleasable) {
						try {
							((ZenbeFen.GenericUI.Framework.Interface.IReleasable)obj).Release();
						}
						catch (System.Exception) {
						}
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				// Release runs only on the explicit dispose path, before the designer components
				// are disposed.
				Release();
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="cont">ViewContainer</param>
		/// <param name="sPath">Path to vismap and configuration files</param>
		/// <param name="sXmlConfigFileName">XML configuration file name</param>
		/// <param name="sXmlConfigSchemaFileName">XML configuration schema file name</param>
		/// <param name="sLangId">Two char language identifier</param>
		/// <returns>true if initialization is successfull; otherwise false</returns>
		public bool Initialize(ZenbeFen.GenericUI.Framework.Interface.IViewContainer cont, 
			string sPath,
			string sXmlConfigFileName,
			string sXmlConfigSchemaFileName,
			string sLangId) {

			bool bRet = false;
			_sLangId = sLangId;
			_CDiagData = new CDiagnosticData();
			// If loading fails, nothing else is built: the header keeps its designer text and
			// _bInitialized stays false, so CatGoodRuns returns false.
			bRet = _CDiagData.Initialize(sPath, sXmlConfigFileName, sXmlConfigSchemaFileName, sLangId);

			if (bRet) {
				// Initialize controls and controllers
				_JobManager = new ZenbeFen.JobManager.clsJobManager(false, -1, this.GetType(), this.ToString());
				// Every queued job is executed through this delegate, which dispatches on the job
				// type in ExecuteCall.
				_FdtJobExecuter = new ZenbeFen.JobManager.delAsyncJobExecute(this.ExecuteCall);

				// Create observers
				StartObservers (cont);
				
				// Set language dependent controls
				LangTextUpdate();

				// Set control colors
				labelHead.ForeColor = System.Drawing.Color.FromArgb(_CDiagData.HeaderColorFG);
				labelHead.BackColor = System.Drawing.Color.FromArgb(_CDiagData.HeaderColorBG);
				panelHead.BackColor = System.Drawing.Color.FromArgb(_CDiagData.HeaderColorBG);

				// Create good category control
				CCategoryData catGood = _CDiagData.CategoryGood;
				// The good control starts visible because _bGoodActive starts true; the value
				// category controls stay hidden until a message activates.
				CDiagCategoryControl ccGood = new CDiagCategoryControl();
				ccGood.Initialize(catGood, sLangId);
				ccGood.Visible = true;
				Controls.Add(ccGood);
				ccGood.OnCategoryMessageExpand += new CDiagCategoryControl.CategoryMessageExpand(this.CategoryMessageExpand);
				_CCatGood = ccGood;

				// Create controls
				CDiagCategoryControl cc = null;
				foreach (CCategoryData category in _CDiagData.Categories) {
					cc = new CDiagCategoryControl();
					cc.Initialize(category, sLangId);
					cc.Visible = false;
					Controls.Add(cc);
					cc.OnCategoryMessageExpand += new CDiagCategoryControl.CategoryMessageExpand(this.CategoryMessageExpand);
					_alCategories.Add(cc);
					// Hashtable.Add throws on a duplicate key, so category Ids must be unique.
					_htCategories.Add(category.Id, cc);
				}

				MoveSubControls();
			}

			_bInitialized = bRet;

			return bRet;
		}

		/// <summary>
		/// OnLanguageIdChanged
		/// </summary>
		/// <param name="sLangId">Two char language identifier</param>
		internal void OnLanguageIdChanged(string sLangId) {
			// Set language dependent controls
			_sLangId = sLangId;
			LangTextUpdate();
			// Set controls in CDiagCategoryControl instances
			if (_CCatGood != null) {
				_CCatGood.OnLanguageIdChanged(sLangId);
			}
			if (_alCategories != null) {
				foreach (CDiagCategoryControl cc in _alCategories) {
					if (cc != null) {
						cc.OnLanguageIdChanged(sLangId);
					}
				}
			}

			// Relocate controls
			MoveSubControls();
		}

		/// <summary>
		/// LangText
		/// </summary>
		/// <param name="sText">Input string with language dependend texts</param>
		/// <param name="sLang">Two char language identifier</param>
		/// <returns>Processed string</returns>
		internal static string LangText(string sText, string sLang) {
			// Worked example: for "|en|Hello|de|Hallo" with "de", the tag "|de|" is found at 9, so
			// the text starts at 13 and the result is "Hallo". With "fr" the lookup is empty, so
			// "en" is tried and gives "Hello". A plain "Hello" with no tags falls through to
			// GetLangTextFrom(sText, 0) and is returned whole. A tag whose text is empty is
			// treated as missing.
			string sRet = GetLangText(sText, sLang);
			if (sRet == string.Empty) {
				sRet = GetLangText(sText, _csLangIdDefault);
				if (sRet == string.Empty) {
					sRet = GetLangTextFrom(sText, 0);
				}
			}
			return sRet;
		}

		/// <summary>
		/// Find the category with the highest priority that is active
		/// </summary>
		/// <returns>CCategoryData instance or null</returns>
		public CCategoryData GetHighestActiveCategory() {
			// Requires a successful Initialize, since _CCatGood is read unconditionally. Returns
			// the good category unless the controls run and some message is active; then it
			// returns the category of the active message with the lowest OrderId.
			CCategoryData cd = _CCatGood.CategoryData;
			if (CatGoodRuns) {
				CMessageData md = GetHighestCategoryMessage();
				if (md != null) {
					cd = md.Category;
				}
			}
			return cd;
		}

		public bool CatGoodRuns {
			get {
				return _bInitialized && _CCatGood != null ? _CCatGood.Runs : false;
			}
		}
		
		public string LangId {
			get {
				return _sLangId;
			}
		}

		/// <summary>
		/// CategoryMessageUpdateCall
		/// </summary>
		/// <param name="cat">CCategoryData</param>
		/// <param name="msg">CMessageData</param>
		/// <param name="bActivated">true if the message was activated; false if it was deactivated</param>
		private void CategoryMessageUpdateCall(CCategoryData cat, CMessageData msg, bool bActivated) {
			// Only queues a job; the UI changes happen later in ExecuteJobMessageUpdate. After
			// Release, _JobManager is null and the event is dropped.
			if (_JobManager != null) { 
				_JobManager.QueueJob ( new CJobMessageUpdate ( _FdtJobExecuter, cat, msg, bActivated));
			}
		}

		/// <summary>
		/// CategoryMessageExpand
		/// </summary>
		/// <param name="msg"></param>
		private void CategoryMessageExpand(CCategoryData cat, CMessageData msg, bool bExpand) {
			// Also called from ExecuteJobMessageUpdate, where msg null closes the current
			// expansion. Because the call only queues a job, the expansion runs after the current
			// update job has finished.
			if (_JobManager != null) { 
				_JobManager.QueueJob ( new CJobMessageExpand ( _FdtJobExecuter, cat, msg, bExpand));
			}
		}

		/// <summary>
		/// LangTextUpdate
		/// </summary>
		private void LangTextUpdate() {
			if (labelHead != null) {
				labelHead.Text = CDiagDisplayControl.LangText(_CDiagData.HeaderText, _sLangId);
			}
		}
	
		private static string GetLangText(string sText, string sLang) {
			string sRet = string.Empty;
			// Wrapping the id in separators means "en" matches only the tag "|en|", not those
			// letters inside a text.
			sLang = _csLangIdSeparator + sLang + _csLangIdSeparator;
			int i = sText.IndexOf(sLang);
			if (i >= 0) {
				sRet = GetLangTextFrom(sText, i + sLang.Length);
			}
			return sRet;
		}

		private static string GetLangTextFrom(string sText, int idx) {
			bool bCont = true;
			// Scanning starts one past idx, so a separator at idx itself is never taken as the
			// end; this matters for the whole-text fallback at index 0. Example: for
			// "|en|a||b|de|c" with idx 4, the doubled separator at 5–6 is skipped, the single one
			// at 8 ends the text, and "a||b" becomes "a|b".
			int s = idx + 1;
			while (bCont && s < sText.Length) { 
				int i = sText.IndexOf(_csLangIdSeparator, s);
				if (i < 0) {
					bCont = false;
					s = sText.Length;
				}
				else {
					s = i;
					if (i + 1 < sText.Length && sText.Substring(i + 1, 1) == _csLangIdSeparator) {
						s += 2;
					}
					else {
						bCont = false;
					}
				}
			}
			// The loop can also end with bCont still true, when s runs past the end after a
			// doubled separator; the rest of the text is taken in that case.
			if (bCont) {
				s = sText.Length;
			}

			string sRet = sText.Substring(idx, s - idx);
			sRet = sRet.Replace(_csLangIdSeparator + _csLangIdSeparator, _csLangIdSeparator);

			return sRet;
		}

		private bool IsHighestMessage(CMessageData msg) {
			// A lower OrderId means a higher priority. The comparison is strict, so msg's own
			// entry never disqualifies it, and a tie still counts as highest.
			bool bRet = true;
			foreach (CMessageData md in _CDiagData.Messages) {
				if (md.Active && md.OrderId < msg.OrderId) {
					bRet = false;
					break;
				}
			}
			return bRet;
		}

		private CMessageData GetHighestCategoryMessage() {
			CMessageData md = null;
			// Strict less-than means ties keep the first active message in Messages order. A
			// message whose OrderId is uint.MaxValue is never chosen, and the result is null when
			// nothing is active.
			uint uiLowestOrderId = uint.MaxValue;
			foreach (CMessageData md2 in _CDiagData.Messages) {
				if (md2.Active && md2.OrderId < uiLowestOrderId) {
					uiLowestOrderId = md2.OrderId;
					md = md2;
				}
			}
			return md;
		}

		#region Jobs Handling ----------------------------------------------------
		private bool ExecuteCall( ZenbeFen.JobManager.clsAsyncJob job, bool bSynchronous ) {
			if (job is CJobMessageUpdate) {
				CJobMessageUpdate cjmu = (CJobMessageUpdate)job;
				ExecuteJobMessageUpdate(cjmu.Category, cjmu.Message, cjmu.Activated);
			}
			else if (job is CJobMessageExpand) {
				CJobMessageExpand cjme = (CJobMessageExpand)job;
				ExecuteJobMessageExpand(cjme.Category, cjme.Message, cjme.Expand);
			}
			// Jobs of any other type are ignored but still reported as done.
			return true;
		}

		private void ExecuteJobMessageUpdate(CCategoryData cat, CMessageData msg, bool bActivated) {
			// The first update only moves Initial to Build. In Build, once every observer reports
			// HadUpdate (true vacuously with no observers), all controls get Runs and the good
			// control expands. In Runs, Runs follows the observers and a relayout happens only
			// when it flips. The message itself is applied below in every state.
			bool bReArranged = false;
			switch (_enState) {
				case enumState.enStateInitial:
					_enState = enumState.enStateBuild;
					break;
				case enumState.enStateBuild:
					if (_CCatGood != null) {
						// Check that all observers had updates
						bool bUpdated = true;
						foreach (CParameterObserver pm in _htObservers.Values) {
							if (!pm.HadUpdate) {
								bUpdated = false;
								break;
							}
						}
						if (bUpdated) {
							foreach (CDiagCategoryControl cc in _alCategories) {
								cc.Runs = true;
							}
							_CCatGood.Runs = true;
							_CCatGood.ExecuteExpand(null, true);
							_enState = enumState.enStateRuns;
							bReArranged = true;
						}
					}
					break;
				case enumState.enStateRuns:
					if (_CCatGood != null) {
						bool bRuns = true;
						foreach (CParameterObserver pm in _htObservers.Values) {
							if (!pm.HadUpdate) {
								bRuns = false;
								break;
							}
						}
						if (bRuns != _CCatGood.Runs) {
							foreach (CDiagCategoryControl cc in _alCategories) {
								cc.Runs = bRuns;
							}
							_CCatGood.Runs = bRuns;
							bReArranged = true;
						}
					}
					break;
			}

			bool bHadUpdate = false;
			// The first successful activation switches from the good view to the category view.
			// The previous expansion is then closed, and msg is expanded only if no active message
			// outranks it; both are queued, so they run in that order.
			if (bActivated) {
				if (_htCategories.Contains(cat.Id)) {
					CDiagCategoryControl dcc = (CDiagCategoryControl)_htCategories[cat.Id];
					bHadUpdate = dcc.CategoryMessageUpdate(msg, bActivated);
					if (bHadUpdate) {
						if (_bGoodActive) {
							// Hide the good control
							_bGoodActive = false;
							_CCatGood.Visible = false;
							// Show the value categories
							foreach (CDiagCategoryControl cc in _alCategories) {
								cc.Visible = true;
							}
						}
						// Expand the category control
						if (dcc.Active) {
							// Close previous expands
							CategoryMessageExpand(cat, null, true);
							// See, if the current message should be expanded
							if (IsHighestMessage(msg)) {
								CategoryMessageExpand(cat, msg, true);
							}
						}
					}
				}
			}
			else {
				// Deactivation returns to the good view when no category control is active
				// anymore. If some remain active and no active message has a lower OrderId than
				// msg, the current highest is collapsed and re-expanded.
				if (_htCategories.Contains(cat.Id)) {
					CDiagCategoryControl dcc = (CDiagCategoryControl)_htCategories[cat.Id];
					bHadUpdate = dcc.CategoryMessageUpdate(msg, bActivated);
				}
				if (!_bGoodActive) {
					// See, if any value category message is active
					bool bOneActive = false;
					foreach (CDiagCategoryControl cc in _alCategories) {
						if (cc.Active) {
							bOneActive = true; 
							break;
						}
					}
					if (!bOneActive) {
						// Show the good control
						_bGoodActive = true;
						_CCatGood.Visible = true;
						// Hide the value categories
						foreach (CDiagCategoryControl cc in _alCategories) {
							cc.Visible = false;
						}
					}
					else if (IsHighestMessage(msg)) {
						CMessageData md = GetHighestCategoryMessage();
						if (md != null) {
							CategoryMessageExpand(md.Category, null, true);
							CategoryMessageExpand(md.Category, md, true);
						}
					}
				}
			}
			// A relayout is needed only when a category control reported a change or the Runs
			// state changed.
			if (bHadUpdate || bReArranged) {
				MoveSubControls();
			}
		}

		private void ExecuteJobMessageExpand(CCategoryData cat, CMessageData msg, bool bExpand) {
			// Expand requests for category Ids that have no control in _htCategories are ignored.
			if (_htCategories.Contains(cat.Id)) {
				CDiagCategoryControl dcc = (CDiagCategoryControl)_htCategories[cat.Id];
				if (dcc.ExecuteExpand(msg, bExpand)) {
					MoveSubControls();
				}
			}
		}
		#endregion



		#region private -------------------------------------------------------------
		/// <summary>
		/// MoveSubControls
		/// Relocates valid message controls from top to bottom.
		/// Adapts size of parent category controls.
		/// </summary>
		private void MoveSubControls() {
			this.SuspendLayout();
			int iWidth = Width;
			// Stacking starts below the header; child widths are forced to this control's width
			// and their heights are kept. Example: header 96 with categories of height 40 and 60
			// puts them at 96 and 136 and gives Height 196.
			int iTop = panelHead.Height;

			if (_bGoodActive) {
				if (_CCatGood != null) {
					_CCatGood.Size = new System.Drawing.Size(iWidth, _CCatGood.Height);
					_CCatGood.Location = new System.Drawing.Point(0, iTop);
					iTop += _CCatGood.Height;
				}
			}
			else {
				foreach (CDiagCategoryControl cc in _alCategories) {
					cc.Size = new System.Drawing.Size(iWidth, cc.Height);
					cc.Location = new System.Drawing.Point(0, iTop);
					iTop += cc.Height;
				}
			}
			// Setting Height raises SizeChanged, which calls this method again; the second pass
			// computes the same height, so the recursion stops there.
			Height = iTop;
			this.ResumeLayout();
		
			// The delegate is copied to a local so an unsubscribe between the null check and the
			// call cannot null it.
			InnerSizeChanged isc = OnInnerSizeChanged;
			if (isc != null) {
				isc(new System.Drawing.Size(iWidth, iTop));
			}
		}
		#endregion  

		#region Observer -----------------------------------------------------------
		/// <summary>
		/// Start observers
		/// </summary>
		/// <param name="cont"></param>
		private void StartObservers(ZenbeFen.GenericUI.Framework.Interface.IViewContainer cont) {
			// Add the observer
			foreach (CCategoryData cat in _CDiagData.Categories) {
				// Every category forwards its message activation changes to
				// CategoryMessageUpdateCall, which queues the update job.
				cat.OnCategoryMessageUpdate += new CCategoryData.CategoryMessageUpdate(this.CategoryMessageUpdateCall);
			}

			// Create on observer for the parameters that must be monitored
			CMessageData[] cmds = _CDiagData.Messages;
			CParameterObserver cpo;
			foreach (CMessageData msg in cmds) {
				// Messages are grouped by VarId, so each monitored parameter gets one observer and
				// further messages are added to it. These observers are the ones the state machine
				// checks for HadUpdate.
				if (_htObservers.Contains(msg.VarId)) {
					(_htObservers[msg.VarId] as CParameterObserver).AddMessage(msg);
				}
				else {
					cpo = new CParameterObserver(cont, msg.VarId, msg);
					_htObservers.Add(msg.VarId, cpo);
				}
			}
		}
		#endregion  

		#region State Machine ------------------------------------------------------
		/// <summary>
		/// Initial lasts until the first update job; Build lasts until every observer has had an
		/// update; Runs follows after that.
		/// </summary>
		private enum enumState {
			enStateInitial,
			enStateBuild,
			enStateRuns
		}

		#endregion

		private string _sLangId = string.Empty;

		private enumState _enState = enumState.enStateInitial;
		private ZenbeFen.JobManager.clsJobManager _JobManager = null;
		private ZenbeFen.JobManager.delAsyncJobExecute _FdtJobExecuter = null;

		private CDiagnosticData _CDiagData = null;
		private CDiagCategoryControl _CCatGood;
		/// <summary>
		/// Creation order here is also the top-to-bottom stacking order in MoveSubControls.
		/// </summary>
		private ArrayList _alCategories = new ArrayList();
		/// <summary>
		/// Category Id to category control, used to route update and expand jobs.
		/// </summary>
		private Hashtable _htCategories = new Hashtable();
		private Hashtable _htObservers = new Hashtable();

		/// <summary>
		/// True while the good control is shown and the value categories are hidden; only
		/// ExecuteJobMessageUpdate changes it.
		/// </summary>
		private bool _bGoodActive = true;
		private bool _bInitialized = false;

		#region Component Designer generated code -------------------------------
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panelHead = new System.Windows.Forms.Panel();
			this.labelHead = new System.Windows.Forms.Label();
			this.panelHead.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelHead
			// 
			this.panelHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelHead.Controls.Add(this.labelHead);
			this.panelHead.Location = new System.Drawing.Point(0, 0);
			this.panelHead.Name = "panelHead";
			this.panelHead.Size = new System.Drawing.Size(560, 96);
			this.panelHead.TabIndex = 0;
			// 
			// labelHead
			// 
			this.labelHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHead.Location = new System.Drawing.Point(8, 16);
			this.labelHead.Name = "labelHead";
			this.labelHead.Size = new System.Drawing.Size(544, 72);
			this.labelHead.TabIndex = 0;
			this.labelHead.Text = "Control failed to initialize";
			this.labelHead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CDiagDisplayControl
			// 
			this.Controls.Add(this.panelHead);
			this.Name = "CDiagDisplayControl";
			this.Size = new System.Drawing.Size(552, 96);
			this.SizeChanged += new System.EventHandler(this.CDiagDisplayControl_SizeChanged);
			this.panelHead.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Any resize restacks the children so their widths follow the new width.
		/// </summary>
		internal void CDiagDisplayControl_SizeChanged(object sender, System.EventArgs e) {
			MoveSubControls();
		}
	}
}
