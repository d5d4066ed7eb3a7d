using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace TradeLicense.Tests
{
    /// <summary>
    /// A tiny browser: its own cookies (so its own ASP.NET session), follows redirects
    /// (a 301/302/303 after a POST becomes a GET, as browsers do), and posts forms.
    /// </summary>
    public sealed class Browser : IDisposable
    {
        private readonly Uri m_base;
        private readonly HttpClient m_client;

        public Browser(string baseUrl)
        {
            m_base = new Uri(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true, AllowAutoRedirect = false };
            m_client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(180) };
        }

        /// <summary>GETs a URL relative to the application root (or an absolute URL).</summary>
        public HtmlPage Get(string relativeUrl)
        {
            return Send(HttpMethod.Get, Resolve(m_base, relativeUrl.TrimStart('/')), null);
        }

        /// <summary>
        /// Posts the page's form with its current values, overridden by <paramref name="fields"/>
        /// (a null value removes the field, e.g. unticks a checkbox; a value with line breaks posts
        /// one value a line, e.g. several grid rows; a key may be a full name or a
        /// name suffix of a form field), plus __ACT=<paramref name="action"/> when not null.
        /// </summary>
        public HtmlPage Post(HtmlPage page, IDictionary<string, string> fields, string action)
        {
            List<KeyValuePair<string, string>> values = page.FormValues();
            if (fields != null)
                foreach (KeyValuePair<string, string> f in fields)
                {
                    string name = page.ResolveName(f.Key) ?? f.Key;
                    int at = values.FindIndex(v => v.Key == name);
                    values.RemoveAll(v => v.Key == name);
                    if (f.Value == null) continue;
                    if (at < 0 || at > values.Count) at = values.Count;
                    foreach (string v in f.Value.Split('\n').Reverse())
                        values.Insert(at, new KeyValuePair<string, string>(name, v));
                }
            if (action != null)
            {
                values.RemoveAll(v => v.Key == "__ACT");
                values.Add(new KeyValuePair<string, string>("__ACT", action));
            }
            string formAction = page.FormAction;
            Uri target = string.IsNullOrEmpty(formAction) ? new Uri(page.Url) : Resolve(new Uri(page.Url), formAction);
            return Send(HttpMethod.Post, target, values);
        }

        /// <summary>Posts with only an action (the form's current values).</summary>
        public HtmlPage Post(HtmlPage page, string action) { return Post(page, null, action); }

        private static Uri Resolve(Uri baseUri, string url) { return new Uri(baseUri, url); }

        private HtmlPage Send(HttpMethod method, Uri url, List<KeyValuePair<string, string>> form)
        {
            for (int hop = 0; hop < 20; hop++)
            {
                var request = new HttpRequestMessage(method, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form);
                using (HttpResponseMessage response = m_client.SendAsync(request).GetAwaiter().GetResult())
                {
                    int code = (int)response.StatusCode;
                    if (code >= 300 && code < 400 && response.Headers.Location != null)
                    {
                        url = response.Headers.Location.IsAbsoluteUri ? response.Headers.Location : new Uri(url, response.Headers.Location);
                        if (code != 307 && code != 308) { method = HttpMethod.Get; form = null; }
                        continue;
                    }
                    string html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    return new HtmlPage(url.ToString(), code, html);
                }
            }
            throw new InvalidOperationException("Too many redirects, last: " + url);
        }

        public void Dispose() { m_client.Dispose(); }
    }

    /// <summary>An HTML page as the server sent it, read with regular expressions.</summary>
    public sealed class HtmlPage
    {
        private const RegexOptions Opts = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex Attr = new Regex(@"([^\s=/>""']+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", Opts);
        private static readonly Regex Noise = new Regex(@"<!--.*?-->|<script\b.*?</script\s*>|<style\b.*?</style\s*>", Opts);
        private static readonly Regex FormTag = new Regex(@"<form\b([^>]*)>(.*?)(?:</form\s*>|$)", Opts);
        private static readonly Regex Control = new Regex(@"<input\b([^>]*)>|<textarea\b([^>]*)>(.*?)</textarea\s*>|<select\b([^>]*)>(.*?)</select\s*>|<button\b([^>]*)>", Opts);
        private static readonly Regex Option = new Regex(@"<option\b([^>]*)>(.*?)(?=</option|<option\b|$)", Opts);
        private static readonly Regex Tags = new Regex(@"<[^>]*>", Opts);
        private static readonly Regex Spaces = new Regex(@"\s+", Opts);

        private readonly string m_clean;
        private readonly List<FormControl> m_controls = new List<FormControl>();

        public HtmlPage(string url, int statusCode, string html)
        {
            Url = url;
            StatusCode = statusCode;
            Html = html ?? "";
            m_clean = Noise.Replace(Html, "");
            Match form = FormTag.Match(m_clean);
            if (form.Success)
            {
                string action;
                FormAction = Attrs(form.Groups[1].Value).TryGetValue("action", out action) ? action : null;
                ParseControls(form.Groups[2].Value);
            }
        }

        public string Url { get; private set; }
        public int StatusCode { get; private set; }
        public string Html { get; private set; }
        /// <summary>The first form's action attribute (decoded), null when it has none.</summary>
        public string FormAction { get; private set; }

        /// <summary>The value the first form would post for the field whose name ends with the suffix
        /// (null when the field is not posted, e.g. an unticked checkbox, or not found).</summary>
        public string Field(string nameSuffix)
        {
            string name = ResolveName(nameSuffix) ?? m_controls.Select(c => c.Name).FirstOrDefault(n => n.EndsWith(nameSuffix, StringComparison.Ordinal));
            if (name == null) return null;
            KeyValuePair<string, string> v = FormValues().FirstOrDefault(p => p.Key == name);
            return v.Key == null ? null : v.Value;
        }

        /// <summary>The full name of the first form field whose name ends with the suffix, or null.</summary>
        public string FieldName(string nameSuffix)
        {
            return ResolveName(nameSuffix) ?? m_controls.Select(c => c.Name).FirstOrDefault(n => n.EndsWith(nameSuffix, StringComparison.Ordinal));
        }

        /// <summary>The value of the __ACT submit button whose value ends with the suffix (e.g. "button1" → "uc$button1"), or null.</summary>
        public string ActionValue(string controlIdSuffix)
        {
            List<string> acts = m_controls.Where(c => c.Name == "__ACT" && c.IsButton && c.Value != null).Select(c => c.Value).ToList();
            return acts.FirstOrDefault(v => v == controlIdSuffix || EndsAtBoundary(v, controlIdSuffix))
                ?? acts.FirstOrDefault(v => v.EndsWith(controlIdSuffix, StringComparison.Ordinal));
        }

        /// <summary>True when the page's HTML-decoded text (or its HTML-decoded markup) contains the text.</summary>
        public bool Contains(string text)
        {
            if (HttpUtility.HtmlDecode(Html).Contains(text)) return true;
            return Text.Contains(Spaces.Replace(text, " ").Trim());
        }

        /// <summary>The page's visible text: tags removed, decoded, whitespace collapsed.</summary>
        public string Text { get { return Spaces.Replace(HttpUtility.HtmlDecode(Tags.Replace(m_clean, " ")), " ").Trim(); } }

        /// <summary>The inner texts of the &lt;div class="message"&gt; elements.</summary>
        public List<string> Messages
        {
            get
            {
                return Regex.Matches(m_clean, @"<div\b[^>]*\bclass\s*=\s*[""']?message[""']?[^>]*>(.*?)</div\s*>", Opts)
                    .Cast<Match>().Select(m => CellText(m.Groups[1].Value)).ToList();
            }
        }

        /// <summary>The rows (td texts, decoded; the header row skipped) of &lt;table class="grid" id="...SUFFIX_table"&gt;.</summary>
        public List<List<string>> GridRows(string gridIdSuffix)
        {
            return Rows(gridIdSuffix).Select(r => Regex.Matches(r.Groups[2].Value, @"<td\b[^>]*>(.*?)(?=</td|<td\b|$)", Opts)
                .Cast<Match>().Select(m => CellText(m.Groups[1].Value)).ToList()).ToList();
        }

        /// <summary>The data-key attribute of each row of the grid (the header row skipped).</summary>
        public List<string> GridKeys(string gridIdSuffix)
        {
            return Rows(gridIdSuffix).Select(r => { string k; return Attrs(r.Groups[1].Value).TryGetValue("data-key", out k) ? k : null; }).ToList();
        }

        /// <summary>True when the page has the grid.</summary>
        public bool HasGrid(string gridIdSuffix) { return GridTable(gridIdSuffix) != null; }

        private IEnumerable<Match> Rows(string gridIdSuffix)
        {
            string table = GridTable(gridIdSuffix);
            if (table == null) throw new InvalidOperationException("No grid table with id ending '" + gridIdSuffix + "_table' on " + Url);
            return Regex.Matches(table, @"<tr\b([^>]*)>(.*?)(?=</tr|<tr\b|$)", Opts).Cast<Match>()
                .Where(m => !Regex.IsMatch(m.Groups[2].Value, @"<th\b", Opts));
        }

        private string GridTable(string gridIdSuffix)
        {
            foreach (Match m in Regex.Matches(m_clean, @"<table\b([^>]*)>", Opts))
            {
                Dictionary<string, string> a = Attrs(m.Groups[1].Value);
                string cls, id;
                if (!a.TryGetValue("class", out cls) || !cls.Split(' ', '\t').Contains("grid")) continue;
                if (!a.TryGetValue("id", out id) || !id.EndsWith(gridIdSuffix + "_table", StringComparison.Ordinal)) continue;
                // the table's content up to its own </table> (nested tables counted)
                int depth = 1, pos = m.Index + m.Length;
                var tag = new Regex(@"<(/?)table\b", Opts);
                for (Match t = tag.Match(m_clean, pos); t.Success; t = t.NextMatch())
                {
                    depth += t.Groups[1].Value == "/" ? -1 : 1;
                    if (depth == 0) return m_clean.Substring(pos, t.Index - pos);
                }
                return m_clean.Substring(pos);
            }
            return null;
        }

        /// <summary>Ticks the selection boxes of the grid's rows with these keys, and unticks the others.</summary>
        public HtmlPage Select(string gridIdSuffix, params string[] keys)
        {
            foreach (FormControl c in m_controls.Where(c => c.Name.EndsWith(gridIdSuffix + "$sel", StringComparison.Ordinal)))
                c.Included = keys.Contains(c.Values[0]);
            return this;
        }

        /// <summary>The name/value pairs the form would post (without any submit button).</summary>
        internal List<KeyValuePair<string, string>> FormValues()
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (FormControl c in m_controls)
                if (!c.IsButton && !c.Disabled && c.Included)
                    foreach (string v in c.Values) list.Add(new KeyValuePair<string, string>(c.Name, v));
            return list;
        }

        /// <summary>The full name of a form control named exactly so, or whose name ends with
        /// the key at a name boundary ($, _, :, .); null when none.</summary>
        internal string ResolveName(string key)
        {
            string exact = m_controls.Select(c => c.Name).FirstOrDefault(n => n == key);
            return exact ?? m_controls.Select(c => c.Name).FirstOrDefault(n => EndsAtBoundary(n, key));
        }

        private static bool EndsAtBoundary(string name, string suffix)
        {
            if (!name.EndsWith(suffix, StringComparison.Ordinal) || name.Length == suffix.Length) return name == suffix;
            char before = name[name.Length - suffix.Length - 1];
            return "$_:.".IndexOf(before) >= 0 || "$_:.".IndexOf(suffix[0]) >= 0;
        }

        private void ParseControls(string formHtml)
        {
            foreach (Match m in Control.Matches(formHtml))
            {
                var c = new FormControl();
                Dictionary<string, string> a;
                if (m.Groups[1].Success)
                {
                    a = Attrs(m.Groups[1].Value);
                    string type = (Get(a, "type") ?? "text").ToLowerInvariant();
                    string value = Get(a, "value");
                    switch (type)
                    {
                        case "checkbox":
                        case "radio":
                            c.Included = a.ContainsKey("checked");
                            c.Values.Add(value ?? "on");
                            break;
                        case "submit": case "image": case "button": case "reset":
                            c.IsButton = true; c.Value = value; break;
                        case "file":
                            c.Included = false; break;
                        default:
                            c.Values.Add(value ?? ""); break;
                    }
                }
                else if (m.Groups[2].Success)
                {
                    a = Attrs(m.Groups[2].Value);
                    string content = m.Groups[3].Value;
                    if (content.StartsWith("\r\n")) content = content.Substring(2);
                    else if (content.StartsWith("\n")) content = content.Substring(1);
                    c.Values.Add(HttpUtility.HtmlDecode(content));
                }
                else if (m.Groups[4].Success)
                {
                    a = Attrs(m.Groups[4].Value);
                    var options = Option.Matches(m.Groups[5].Value).Cast<Match>().Select(o =>
                    {
                        Dictionary<string, string> oa = Attrs(o.Groups[1].Value);
                        return new { Value = Get(oa, "value") ?? CellText(o.Groups[2].Value), Selected = oa.ContainsKey("selected") };
                    }).ToList();
                    if (a.ContainsKey("multiple")) c.Values.AddRange(options.Where(o => o.Selected).Select(o => o.Value));
                    else if (options.Count > 0) c.Values.Add((options.FirstOrDefault(o => o.Selected) ?? options[0]).Value);
                }
                else
                {
                    a = Attrs(m.Groups[6].Value);
                    string type = (Get(a, "type") ?? "submit").ToLowerInvariant();
                    if (type != "submit") continue;
                    c.IsButton = true;
                    c.Value = Get(a, "value");
                }
                c.Name = Get(a, "name");
                c.Disabled = a.ContainsKey("disabled");
                if (!string.IsNullOrEmpty(c.Name)) m_controls.Add(c);
            }
        }

        private static string Get(Dictionary<string, string> a, string key) { string v; return a.TryGetValue(key, out v) ? v : null; }

        private static Dictionary<string, string> Attrs(string tagBody)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Attr.Matches(tagBody))
            {
                string key = m.Groups[1].Value;
                if (d.ContainsKey(key)) continue;
                string raw = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Success ? m.Groups[4].Value : "";
                d[key] = HttpUtility.HtmlDecode(raw);
            }
            return d;
        }

        private static string CellText(string html)
        {
            return Spaces.Replace(HttpUtility.HtmlDecode(Tags.Replace(html, " ")), " ").Trim();
        }

        private sealed class FormControl
        {
            public string Name;
            public string Value;
            public bool IsButton;
            public bool Disabled;
            public bool Included = true;
            public readonly List<string> Values = new List<string>();
        }
    }
}
