/*
 * SOAP client proxy for the podcast directory web service, plus the two row types that its replies
 * deserialize into. Each operation has three forms: a blocking method calls Invoke with the
 * arguments in parameter order and casts the first result element, and a Begin/End pair starts the
 * same call with BeginInvoke and collects the result with EndInvoke. The endpoint is fixed in the
 * constructor, but callers can change Url before a call. The rows are plain property bags whose
 * lowercase property names are the element names the serializer reads and writes.
 */
namespace PocketPodcasts.net.jalvovan.pocketpodcasts
{
	/// <summary>
	/// SoapInclude lets the serializer handle the NameDescRow arrays returned by the search
	/// operations; the binding attribute ties the proxy to the service's binding name and
	/// namespace.
	/// </summary>
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name = "ppWSDLBinding", Namespace = "http://pocketpodcasts.example")]
	[System.Xml.Serialization.SoapIncludeAttribute(typeof(NameDescRow))]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class ppWSDL : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		public ppWSDL()
		{
			// Every call goes to this single endpoint unless Url is changed on the instance first.
			this.Url = "http://pocketpodcasts.example/WSDL.php";
		}

		/// <summary>
		/// The SoapRpcMethod attribute sets the SOAPAction and the request and response namespaces;
		/// the return element is named return to match the service's reply.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/LoginUser", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public string LoginUser(string username, string password)
		{
			// Blocks the calling thread until the reply arrives; a SOAP fault comes out of Invoke
			// as an exception.
			object[] results = this.Invoke("LoginUser", new object[] {
						username,
						password});
			// The single return value arrives as results[0]; casting a null element to string
			// gives null instead of throwing.
			return ((string)(results[0]));
		}

		/// <summary>
		/// Starts the same call without blocking; callback runs when it completes, and asyncState
		/// is handed back through the IAsyncResult.
		/// </summary>
		public System.IAsyncResult BeginLoginUser(string username, string password, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("LoginUser", new object[] {
						username,
						password}, callback, asyncState);
		}

		/// <summary>
		/// Takes the IAsyncResult from BeginLoginUser, waits if the call is still running, and
		/// rethrows any failure from it.
		/// </summary>
		public string EndLoginUser(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}

		/// <summary>
		/// Declares no return value, so the result array from Invoke is discarded.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/CreateNewSession", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		public void CreateNewSession(string username)
		{
			this.Invoke("CreateNewSession", new object[] {
						username});
		}

		public System.IAsyncResult BeginCreateNewSession(string username, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("CreateNewSession", new object[] {
						username}, callback, asyncState);
		}

		/// <summary>
		/// Still has to be called after BeginCreateNewSession to finish the call and surface any
		/// error, even though there is no result.
		/// </summary>
		public void EndCreateNewSession(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// The paging arguments are passed through unchanged; this proxy does no range checking on
		/// page or podcastsPerPage.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/SearchByKeyword", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public NameDescRow[] SearchByKeyword(string[] searchTerms, int page, int podcastsPerPage)
		{
			// Invoke maps the array to the method's parameters by position, so the order here must
			// stay the same as the signature.
			object[] results = this.Invoke("SearchByKeyword", new object[] {
						searchTerms,
						page,
						podcastsPerPage});
			// The cast is to NameDescRow[], the type registered by SoapInclude on the class.
			return ((NameDescRow[])(results[0]));
		}

		public System.IAsyncResult BeginSearchByKeyword(string[] searchTerms, int page, int podcastsPerPage, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SearchByKeyword", new object[] {
						searchTerms,
						page,
						podcastsPerPage}, callback, asyncState);
		}

		public NameDescRow[] EndSearchByKeyword(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((NameDescRow[])(results[0]));
		}

		/// <summary>
		/// Like SearchByKeyword, but with searchField sent first, ahead of the terms and the paging
		/// values.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/SearchByField", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public NameDescRow[] SearchByField(string searchField, string[] searchTerms, int page, int podcastsPerPage)
		{
			object[] results = this.Invoke("SearchByField", new object[] {
						searchField,
						searchTerms,
						page,
						podcastsPerPage});
			return ((NameDescRow[])(results[0]));
		}

		public System.IAsyncResult BeginSearchByField(string searchField, string[] searchTerms, int page, int podcastsPerPage, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SearchByField", new object[] {
						searchField,
						searchTerms,
						page,
						podcastsPerPage}, callback, asyncState);
		}

		public NameDescRow[] EndSearchByField(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((NameDescRow[])(results[0]));
		}

		/// <summary>
		/// Takes the same arguments as SearchByField but calls a separate operation on the service.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/SearchByFieldPlus", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public NameDescRow[] SearchByFieldPlus(string searchField, string[] searchTerms, int page, int podcastsPerPage)
		{
			object[] results = this.Invoke("SearchByFieldPlus", new object[] {
						searchField,
						searchTerms,
						page,
						podcastsPerPage});
			return ((NameDescRow[])(results[0]));
		}

		public System.IAsyncResult BeginSearchByFieldPlus(string searchField, string[] searchTerms, int page, int podcastsPerPage, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SearchByFieldPlus", new object[] {
						searchField,
						searchTerms,
						page,
						podcastsPerPage}, callback, asyncState);
		}

		public NameDescRow[] EndSearchByFieldPlus(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((NameDescRow[])(results[0]));
		}

		/// <summary>
		/// Takes the field, terms and page size of SearchByFieldPlus without a page number, and
		/// returns an int.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/SearchByFieldPlusCountPages", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public int SearchByFieldPlusCountPages(string searchField, string[] searchTerms, int podcastsPerPage)
		{
			object[] results = this.Invoke("SearchByFieldPlusCountPages", new object[] {
						searchField,
						searchTerms,
						podcastsPerPage});
			// Unboxing to int throws if the reply has no value, rather than giving zero.
			return ((int)(results[0]));
		}

		public System.IAsyncResult BeginSearchByFieldPlusCountPages(string searchField, string[] searchTerms, int podcastsPerPage, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SearchByFieldPlusCountPages", new object[] {
						searchField,
						searchTerms,
						podcastsPerPage}, callback, asyncState);
		}

		public int EndSearchByFieldPlusCountPages(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((int)(results[0]));
		}

		/// <summary>
		/// Looks a row up by title; SeriesInfoService treats a null return as no such row and
		/// passes titles of at most 64 characters.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/GetPodcastInfo", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public PodcastRow GetPodcastInfo(string title)
		{
			object[] results = this.Invoke("GetPodcastInfo", new object[] {
						title});
			return ((PodcastRow)(results[0]));
		}

		public System.IAsyncResult BeginGetPodcastInfo(string title, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetPodcastInfo", new object[] {
						title}, callback, asyncState);
		}

		public PodcastRow EndGetPodcastInfo(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((PodcastRow)(results[0]));
		}

		/// <summary>
		/// Same row type as GetPodcastInfo, looked up by numeric ID instead of by title.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/GetPodcastInfoByID", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public PodcastRow GetPodcastInfoByID(int podcastID)
		{
			object[] results = this.Invoke("GetPodcastInfoByID", new object[] {
						podcastID});
			return ((PodcastRow)(results[0]));
		}

		public System.IAsyncResult BeginGetPodcastInfoByID(int podcastID, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetPodcastInfoByID", new object[] {
						podcastID}, callback, asyncState);
		}

		public PodcastRow EndGetPodcastInfoByID(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((PodcastRow)(results[0]));
		}

		/// <summary>
		/// Sends username, password and the profile string as given; the bool reply is unboxed, so
		/// a missing value throws.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/SetUserProfile", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public bool SetUserProfile(string username, string password, string profile)
		{
			object[] results = this.Invoke("SetUserProfile", new object[] {
						username,
						password,
						profile});
			return ((bool)(results[0]));
		}

		public System.IAsyncResult BeginSetUserProfile(string username, string password, string profile, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SetUserProfile", new object[] {
						username,
						password,
						profile}, callback, asyncState);
		}

		public bool EndSetUserProfile(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((bool)(results[0]));
		}

		/// <summary>
		/// Takes the same credentials as SetUserProfile and returns the stored profile as a string,
		/// or null if the reply carries none.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/GetUserProfile", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		[return: System.Xml.Serialization.SoapElementAttribute("return")]
		public string GetUserProfile(string username, string password)
		{
			object[] results = this.Invoke("GetUserProfile", new object[] {
						username,
						password});
			return ((string)(results[0]));
		}

		public System.IAsyncResult BeginGetUserProfile(string username, string password, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetUserProfile", new object[] {
						username,
						password}, callback, asyncState);
		}

		public string EndGetUserProfile(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}

		/// <summary>
		/// Has no return value; finishing without an exception is the only sign that the call went
		/// through.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/DeletePodcastByID", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		public void DeletePodcastByID(int podcastID)
		{
			this.Invoke("DeletePodcastByID", new object[] {
						podcastID});
		}

		public System.IAsyncResult BeginDeletePodcastByID(int podcastID, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("DeletePodcastByID", new object[] {
						podcastID}, callback, asyncState);
		}

		public void EndDeletePodcastByID(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// The six strings are sent in this order; SeriesInfoService passes the full channel title,
		/// feed URI, managing editor, site link, description, and the first category or an empty
		/// string.
		/// </summary>
		[System.Web.Services.Protocols.SoapRpcMethodAttribute("http://pocketpodcasts.example/WSDL.php/RegisterPodcast", RequestNamespace = "http://pocketpodcasts.example", ResponseNamespace = "http://pocketpodcasts.example")]
		public void RegisterPodcast(string title, string rss, string producer, string homepage, string description, string category)
		{
			this.Invoke("RegisterPodcast", new object[] {
						title,
						rss,
						producer,
						homepage,
						description,
						category});
		}

		/// <summary>
		/// Takes the same six arguments in the same order, followed by the usual callback and
		/// state.
		/// </summary>
		public System.IAsyncResult BeginRegisterPodcast(string title, string rss, string producer, string homepage, string description, string category, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("RegisterPodcast", new object[] {
						title,
						rss,
						producer,
						homepage,
						description,
						category}, callback, asyncState);
		}

		/// <summary>
		/// Completes the registration started by BeginRegisterPodcast and rethrows any failure from
		/// it.
		/// </summary>
		public void EndRegisterPodcast(System.IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}
	}

	/// <summary>
	/// Search result row holding one podcast's title, description, feed address and ID, filled in
	/// by the deserializer through the public setters.
	/// </summary>
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://pocketpodcasts.example")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class NameDescRow
	{
		private string titleField;
		private string descriptionField;
		private string rssField;
		/// <summary>
		/// Stays 0 unless the reply sets it.
		/// </summary>
		private int podcastIDField;

		/// <summary>
		/// The serializer needs a public parameterless constructor to create rows.
		/// </summary>
		public NameDescRow()
		{
		}

		public string title
		{
			get { return this.titleField; }
			set { this.titleField = value; }
		}

		public string description
		{
			get { return this.descriptionField; }
			set { this.descriptionField = value; }
		}

		public string rss
		{
			get { return this.rssField; }
			set { this.rssField = value; }
		}

		public int podcastID
		{
			get { return this.podcastIDField; }
			set { this.podcastIDField = value; }
		}
	}

	/// <summary>
	/// Full podcast record returned by GetPodcastInfo and GetPodcastInfoByID; EpisodeListView uses
	/// title to choose the matching RSS channel and rss as the feed address.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://pocketpodcasts.example")]
	public class PodcastRow
	{
		private int podcastIDField;
		private string titleField;
		private string rssField;
		private string producerField;
		private string homepageField;
		/// <summary>
		/// globalRatingValue and globalRatingRates are kept as separate integers, and nothing in
		/// this type combines them.
		/// </summary>
		private int globalRatingValueField;
		private int globalRatingRatesField;
		private int subscriptionsField;
		private string submittedByField;
		private string descriptionField;
		private string searchTagsField;
		private string categoryField;
		private string imgURLField;

		/// <summary>
		/// Parameterless so the deserializer can create the row before it sets the properties.
		/// </summary>
		public PodcastRow()
		{
		}

		public int podcastID
		{
			get { return this.podcastIDField; }
			set { this.podcastIDField = value; }
		}

		public string title
		{
			get { return this.titleField; }
			set { this.titleField = value; }
		}

		public string rss
		{
			get { return this.rssField; }
			set { this.rssField = value; }
		}

		public string producer
		{
			get { return this.producerField; }
			set { this.producerField = value; }
		}

		public string homepage
		{
			get { return this.homepageField; }
			set { this.homepageField = value; }
		}

		public int globalRatingValue
		{
			get { return this.globalRatingValueField; }
			set { this.globalRatingValueField = value; }
		}

		public int globalRatingRates
		{
			get { return this.globalRatingRatesField; }
			set { this.globalRatingRatesField = value; }
		}

		public int subscriptions
		{
			get { return this.subscriptionsField; }
			set { this.subscriptionsField = value; }
		}

		public string submittedBy
		{
			get { return this.submittedByField; }
			set { this.submittedByField = value; }
		}

		public string description
		{
			get { return this.descriptionField; }
			set { this.descriptionField = value; }
		}

		public string searchTags
		{
			get { return this.searchTagsField; }
			set { this.searchTagsField = value; }
		}

		public string category
		{
			get { return this.categoryField; }
			set { this.categoryField = value; }
		}

		public string imgURL
		{
			get { return this.imgURLField; }
			set { this.imgURLField = value; }
		}
	}
}
