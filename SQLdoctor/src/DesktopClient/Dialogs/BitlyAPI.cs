/*
 * Queries the Bitly v3 clicks endpoint for one short URL and turns its XML reply into an object.
 * BitlyAPI builds the request URL from the stored login, API key and trimmed short URL, reads the
 * whole reply into a string, then walks it with an XmlTextReader. When it reaches a clicks element
 * it passes that same reader to the BitlyClicksResponse constructor, which pulls out the known
 * child elements until the closing clicks tag. Any status code other than "200" becomes an
 * ApplicationException carrying the status text. BitlyClicks holds a response alongside three
 * strings.
 */
namespace Melretro.SQLdoctor.DesktopClient.Dialogs
{
	public class BitlyClicks
	{
		public string Recommendation;
		public string ID;
		public string URL;
		public BitlyClicksResponse ClicksResponse;

		public BitlyClicks()
		{
		}
	}

	public class BitlyClicksResponse
	{
		private System.String short_urlField;
		private System.String global_hashField;
		private System.String user_clicksField;
		private System.String user_hashField;
		private System.String global_clicksField;

		public System.String short_url
		{
			get
			{
				return this.short_urlField;
			}
			private set
			{
				this.short_urlField = value;
			}
		}

		public System.String global_hash
		{
			get
			{
				return this.global_hashField;
			}
			private set
			{
				this.global_hashField = value;
			}
		}

		public System.String user_clicks
		{
			get
			{
				return this.user_clicksField;
			}
			private set
			{
				this.user_clicksField = value;
			}
		}

		public System.String user_hash
		{
			get
			{
				return this.user_hashField;
			}
			private set
			{
				this.user_hashField = value;
			}
		}

		public System.String global_clicks
		{
			get
			{
				return this.global_clicksField;
			}
			private set
			{
				this.global_clicksField = value;
			}
		}

		/// <summary>
		/// A null reader leaves every field null. The loop ends at a clicks end tag, whose name is
		/// compared case-insensitively, or at the end of input. Any other element is passed over by
		/// the Read below.
		/// </summary>
		public BitlyClicksResponse(System.Xml.XmlTextReader s)
		{
			if ((s == null))
			{
				return;
			}
			for(;;)
			{
				if ((System.Xml.XmlNodeType.EndElement == s.NodeType))
				{
					if ((string.Compare(s.Name, "clicks", true) == 0))
					{
						break;
					}
				}
				else
				{
					if ((System.Xml.XmlNodeType.Element == s.NodeType))
					{
						// Element names are matched case-sensitively, and each value is kept as
						// raw inner XML text, so click counts stay strings. ReadInnerXml leaves the
						// reader on the node after the element, so that node is looked at next
						// without another Read.
						switch(s.Name)
						{
						case "short_url":
							{
								this.short_urlField = s.ReadInnerXml();
								continue;
							}
						case "global_hash":
							{
								this.global_hashField = s.ReadInnerXml();
								continue;
							}
						case "user_clicks":
							{
								this.user_clicksField = s.ReadInnerXml();
								continue;
							}
						case "user_hash":
							{
								this.user_hashField = s.ReadInnerXml();
								continue;
							}
						case "global_clicks":
							{
								this.global_clicksField = s.ReadInnerXml();
								continue;
							}
						}
					}
				}
				// Read returns false at the end of input, so a reply with no closing clicks tag
				// still yields whatever fields were found.
				if ((false == s.Read()))
				{
					break;
				}
			}
		}
	}

	public class BitlyAPI
	{
		private System.String _login;
		private System.String _apiKey;
		private BitlyAPI()
		{
			this._login = string.Empty;
			this._apiKey = string.Empty;
		}
		public BitlyAPI(System.String login, System.String apiKey)
		{
			this._login = login;
			this._apiKey = apiKey;
		}

		public BitlyClicksResponse GetClicksForShortUrl(System.String shortUrl)
        {
			// Each part is escaped so characters such as & or spaces in the key or URL cannot
			// break the query string. The as cast gives null when the reply held no clicks
			// element.
			System.Object result = this.BitlyRequest(string.Format("https://api.bit.ly/v3/clicks?login={0}&apiKey={1}&shortUrl={2}&format=xml", System.Uri.EscapeDataString(this._login), System.Uri.EscapeDataString(this._apiKey), System.Uri.EscapeDataString(shortUrl.Trim())));
			return (result as BitlyClicksResponse);
		}

		private System.Object BitlyRequest(System.String url)
		{
			System.Net.WebRequest request = System.Net.WebRequest.Create(url);
			System.String responseString = string.Empty;
			// GetResponse throws a WebException for an HTTP error status, before any XML is
			// parsed.
			using (System.IO.StreamReader stream = new System.IO.StreamReader(request.GetResponse().GetResponseStream()))
			{
				responseString = stream.ReadToEnd();
				stream.Close();
			}
			return this.ParseResponse(responseString);
		}

		private System.Object ParseResponse(System.String xml)
		{
			System.Xml.XmlTextReader response = new System.Xml.XmlTextReader(new System.IO.StringReader(xml));
			// With no resolver, external entities and DTD references in the reply are not fetched.
			response.XmlResolver = null;
			System.String statusCode = string.Empty;
			System.String statusMessage = string.Empty;
			System.Object result = null;
			// ReadInnerXml leaves the reader on the node after the element, so those cases continue
			// without another Read.
			while (!response.EOF)
			{
				if ((System.Xml.XmlNodeType.Element == response.NodeType))
				{
					switch(response.Name)
					{
					case "status_code":
						{
							statusCode = response.ReadInnerXml();
							continue;
						}
					case "status_txt":
					{
						statusMessage = response.ReadInnerXml();
						continue;
					}
					case "clicks":
						{
							// The constructor returns with the reader on the clicks end tag, so
							// the Read below moves past it.
							result = new BitlyClicksResponse(response);
							break;
						}
					}
				}
				response.Read();
			}
			// If the reply has no status_code element, statusCode stays empty and this throws,
			// even when click data was parsed.
			if ((string.Compare(statusCode, "200") != 0))
			{
				throw new System.ApplicationException(string.Format(statusCode + " - " + statusMessage, new object[0]));
			}
			return result;
		}
	}
}
