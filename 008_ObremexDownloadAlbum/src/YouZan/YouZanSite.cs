/*
 * Turns pages of an online shop into downloadable sets and items. check_input and init accept only
 * product-page URLs; init sets Type to "item" and keeps a scheme prefix in Attributes.
 * detach_items then fetches a set's page, picks its folder name and, guided by config switches,
 * adds main, variant and description photos as YouZanPhoto items. The listing path walks shop and
 * category pages, follows next-page links recursively and adds one preview Set per product, with
 * htItems keeping product ids unique. Every fetch goes through the inherited webRequest with the
 * cookie container cc and the template charset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using App = Obremex.CommonLib.App;

namespace Obremex.Download.Album.YouZan {
	public class YouZanSite : Site {
		/// <summary>
		/// Product ids already turned into preview sets, stored as keys with empty values; it lives
		/// as long as the site, so a product met again on a later page or category is not added
		/// twice.
		/// </summary>
		private Hashtable htItems = new Hashtable();

		public YouZanSite() {
			this.CurrentTemplate = new YouZanTemplate();
		}

		public override string check_input(string url) {
			// The pattern is unanchored and its trailing lazy group matches nothing, so any URL
			// that contains the prefix passes, wherever the prefix sits; the caller gets "ok" or a
			// message for the user.
			Match match = Regex.Match(url, "https://detail.youzan.com/show/.*?");
			if (!match.Success)
				return "必须输入以 https://detail.youzan.com/show/ 开头的产品地址";
			return "ok";
		}

		public override bool init(string url) {
			// Attributes is cleared first so values parsed from a previous URL do not carry over.
			this.Attributes.Clear();
			cookie_domains.Add("yhd.com");
			// The lazy group at the end matches nothing, so UrlPrefix is exactly the literal
			// scheme text when the URL contains it and stays unset otherwise; the listing parser
			// stops early without it.
			Match match = Regex.Match(url, "http://(.*?)");
			if (match.Success)
				this.Attributes.Add("UrlPrefix", match.Value);

			string ItemUrlPattern = @"https://detail.youzan.com/show/goods\?alias=(.*)";
			// Only the goods?alias= form sets Type and returns true; any other URL returns false
			// with Type unchanged.
			if (Regex.Match(url, ItemUrlPattern).Success) {
				this.Type = "item";
				return true;
			} else {
				return false;

			}
		}

		public string Domain {
			get {
				// init clears Attributes and never stores this key, so the value is empty unless
				// something else sets it; getAlbumsByShop4TMall builds its search URL from it.
				if (this.Attributes.Contains("Domain"))
					return this.Attributes["Domain"].ToString();
				return "";
			}
		}

		#region 获取相册列表

		#region 按类别取宝贝列表
		/// <summary>
		/// Adds one main-page Set that points at the shop URL itself, then, if the page holds a
		/// link running up to an orderType= parameter, passes it to getAlbumsByCategory as category
		/// 1 of 1.
		/// </summary>
		private void getAlbumsByShop(string url) {
			webRequest.IsAllowAutoRedirect = true;
			string content = webRequest.getStringData(url, cc, this.CurrentTemplate.CharSet);
			getShopName(content);
			if (String.IsNullOrEmpty(content))
				return;

			Obremex.Download.Core.Set album = new Obremex.Download.Core.Set();
			album.Name = "主页";
			album.Id = "MainPage";//取id太麻烦，直接取name了
			album.Category = "无";
			album.Url = url;//cat_full_url 就不要分页或者排序了，直接全部取出
			album.PreviewUrl = "";
			album.PhotoCount = -1;
			album.HasRight = true;
			album.AuthMode = AuthMode.Normal;
			album.GenerateLocalAlbumFolderPhotoCount(this, false);
			this.PreviewSets.Add(album);

			//找到第一个分类的格式
			Match match = Regex.Match(content, @"(?<=<div class=""skin-box tb-module tshop-pbsm tshop-pbsm-shop-nav-ch"">).*?(?=<ul class=""menu-list"">)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// Falls back to the whole page when the navigation block is missing, so the menu
			// search still has text to scan.
			string strMenus = match.Success ? match.Value : content;
			MatchCollection menus = Regex.Matches(strMenus, @"(?<=<a class=""cat-name fst-cat-name"").*?</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (menus == null)
				return;

			//从天猫自定义页面的分类框中取出的链接，只包括该段
			string tail = RegexHelper.MatchOnce(content, @"http://(.*?)orderType=", RegexOptions.IgnoreCase | RegexOptions.Multiline);
			if (!String.IsNullOrEmpty(tail))
				getAlbumsByCategory(tail, "所有宝贝", 1, 1);			
		}
		
		/// <summary>
		/// Adds the same main-page Set as getAlbumsByShop, but reaches the all-products listing
		/// through a search URL built from Domain instead of a link scraped from the page.
		/// </summary>
		private void getAlbumsByShop4TMall(string url) {
			webRequest.IsAllowAutoRedirect = true;
			string content = webRequest.getStringData(url, cc, this.CurrentTemplate.CharSet);
			getShopName(content);
			if (String.IsNullOrEmpty(content))
				return;

			Obremex.Download.Core.Set album = new Obremex.Download.Core.Set();
			album.Name = "主页";
			album.Id = "MainPage";//取id太麻烦，直接取name了
			album.Category = "无";
			album.Url = url;//cat_full_url 就不要分页或者排序了，直接全部取出
			album.PreviewUrl = "";
			album.PhotoCount = -1;
			album.HasRight = true;
			album.AuthMode = AuthMode.Normal;
			album.GenerateLocalAlbumFolderPhotoCount(this, false);
			this.PreviewSets.Add(album);

		
			string tail = String.Format("{0}/search.htm?search=y", Domain);
			if (!String.IsNullOrEmpty(tail))
				getAlbumsByCategory(tail, "所有宝贝", 1, 1);
		}
		#endregion

		/// <summary>
		/// Returns at once when Name is already set. For item pages it takes the brand field value,
		/// falling back to the company field, and prefixes it; CheckName runs even when nothing was
		/// found and Name is still empty.
		/// </summary>
		private void getShopName(string content) {
			//已经取名了，就提前返回
			if (!String.IsNullOrEmpty(Name))
				return;

			if (this.Type == "item") {
				//取品牌名和厂商名
				string brand = RegexHelper.MatchOnce(content, "(?<=brandName\"\\s+value=\")(.*?)(?=\")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (String.IsNullOrEmpty(brand))
					brand = RegexHelper.MatchOnce(content, "(?<=companyName\"\\s+value=\")(.*?)(?=\")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (!String.IsNullOrEmpty(brand))
					this.Name = "一号店_" + brand;
			}

			Name = CheckName(Name);
		}

		//被getAlbumsByShop，及自身分页调用。
		//入参，分类名称，当前目录序号，该地址下目录的总个数
		private void getAlbumsByCategory(string url, string categoryName, int curIndex, int totalCount) {
			// Only the first page is parsed here; detachAlbumsByCategoryPage follows next-page
			// links itself, so no loop is needed in this method.
			webRequest.IsAllowAutoRedirect = true;
			string content = webRequest.getStringData(url, cc, this.CurrentTemplate.CharSet);
			if (String.IsNullOrEmpty(content)) {
				App.Log.OutputInfo("获取类别页面内容为空：" + url);
				return;
			}

			getShopName(content);

			//以下处理类别页中第一页的内容
			detachAlbumsByCategoryPage(content, 1, categoryName, curIndex, totalCount);


			//淘宝一支里，按类别取回来的数量是从搜索栏中获得的，并且总是回来6个以下的。天猫，是共找到（\d+）条记录
			//<div class="search-result">共找到<span>2</span>条记录，有0条掌柜推荐相关宝贝！</div>

			int total = 0;
			Match match = Regex.Match(content, @"<div class=""search-result"">.*?</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (match.Success) {
				// Reads the text of the first span inside the search-result block; int.Parse
				// throws on anything that is not a plain integer, such as a comma-grouped count.
				Match m = Regex.Match(match.Value, @"(?<=<span>).*?(?=</span>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (m.Success) {
					string temp = m.Value.Trim();
					if (!String.IsNullOrEmpty(temp)) {
						total = int.Parse(temp);
					}
				}
			}
		}

		/// <summary>
		/// Parses one listing page: narrows it to the product block, walks each product entry, adds
		/// a preview Set for each new id, then recurses into the next page only when that page's
		/// number is exactly curpage + 1. Example: called with curpage 1, a next link carrying
		/// pageNo=2 is fetched and parsed as page 2, while a link carrying pageNo=1 or 3 ends the
		/// walk, which keeps a pager pointing back from looping.
		/// </summary>
		private void detachAlbumsByCategoryPage(string content, int curpage, string categoryName, int curIndex, int totalCount) {
			//取类别名			
			string CurCategoryName = "";
			// An empty categoryName falls back to the breadcrumb label on the page, and stays
			// empty if that label is missing.
			if (String.IsNullOrEmpty(categoryName)) {
				//取“默认排序”			
				Match match = Regex.Match(content, "(?<=J_TCrumbDropHd\">)(.*?)(?=<)");
				if (match.Success)
					CurCategoryName = match.Value;
			} else {
				CurCategoryName = categoryName;
			}

			Match items = null;
			// Any Type holding "tmall" uses the J_TItems block; every other Type, "item" included,
			// uses the pagination-mini block. In both branches a missing block logs the whole page
			// and stops.
			if (Type.Contains("tmall")) {
				//天猫天猫的内容太长了
				items = Regex.Match(content, @"J_TItems(.*?)pagination", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (!items.Success) {
					App.Log.OutputInfo("解析类别页面items内容失败：" + content);
					return;
				}
			} else {
				items = Regex.Match(content, @"pagination-mini(.*?)pagination", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (!items.Success) {
					App.Log.OutputInfo("解析类别页面items内容失败：" + content);
					return;
				}
			}

			//区分是淘宝还是天猫，天猫的多了个J_TItems
			Match item = Regex.Match(items.Value, @"<dl class=""item(.*?)</dl>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!item.Success) {
				item = Regex.Match(items.Value, @"<div class=""desc(.*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (!item.Success) {
					App.Log.OutputInfo("解析类别页面item内容失败：" + items.Value);
					return;
				}
			}//后淘宝的格式

			//取出的domain 地址
			string domain = "";
			if (Attributes.Contains("UrlPrefix"))
				domain = Attributes["UrlPrefix"].ToString();
			// Without a prefix nothing is added and no next page is followed, because this return
			// comes before both steps.
			if (String.IsNullOrEmpty(domain))
				return;

			while (item.Success) {
				string itemvalue = item.Value;
				// The match is advanced before any continue below, so skipping an entry cannot
				// stall the loop.
				item = item.NextMatch();

				// The id comes from data-id, else from the digits after item.htm?id=; an entry
				// with neither is skipped.
				string id = RegexHelper.MatchOnce(itemvalue, @"(?<=data-id="")(.*?)(?="")");
				if (String.IsNullOrEmpty(id)) {
					id = RegexHelper.MatchOnce(itemvalue, @"(?<=item.htm\?id=)\d+");
					if (String.IsNullOrEmpty(id))
						continue;
				}
				//未知预览图的大小应该能自适应，因为120*120的也能看清商品
				string name = RegexHelper.MatchOnce(itemvalue, @"(?<=alt="")(.*?)(?="")");
				// Without alt text, the first anchor's text with tags removed and trimmed becomes
				// the name; an entry whose anchor text is blank is skipped.
				if (String.IsNullOrEmpty(name)) {
					name = RegexHelper.MatchOnce(itemvalue, @"(<a).*?(</a>)");
					name = HtmlHelper.removeHtmlCode(name);
					name = name.Trim();
					if (String.IsNullOrEmpty(name))
						continue;
				}

				string prevUrl = "";
				// The lazy-load attribute holds the preview image; PreviewUrl stays empty when it
				// is absent.
				Match prevnode = Regex.Match(itemvalue, @"(?<=data-ks-lazyload="")(.*?)(?="")");
				if (prevnode.Success) {
					prevUrl = prevnode.Value;
				}

				if (!htItems.Contains(id)) {
					htItems.Add(id, "");
					string itemName = name;
					string itemId = id;
					string itemUrl = "";
					// The product URL host depends on whether Type contains "taobao"; only the id
					// is inserted into it.
					if (this.Type.Contains("taobao"))
						itemUrl = String.Format("http://item.taobao.com/item.htm?id={1}", domain, id);
					else
						itemUrl = String.Format("http://detail.tmall.com/item.htm?id={1}", domain, id);

					Obremex.Download.Core.Set photoInfo = new Obremex.Download.Core.Set();
					photoInfo.Name = HtmlHelper.removeHtmlCode(itemName);
					photoInfo.Id = itemId.ToString();
					photoInfo.Category = CurCategoryName;
					photoInfo.Url = itemUrl;
					photoInfo.PreviewUrl = prevUrl;
					photoInfo.PhotoCount = -1;
					photoInfo.HasRight = true;
					photoInfo.AuthMode = AuthMode.Normal;
					photoInfo.GenerateLocalAlbumFolderPhotoCount(this, false);
					this.PreviewSets.Add(photoInfo);				
					// Progress text shows the category's position among totalCount and the running
					// count of preview sets, the main-page set included.
					LastMessage = String.Format("正在提取 {0} 分类下的宝贝 - {1}/{2}，已找到{3}个宝贝", categoryName, curIndex, totalCount, this.PreviewSets.Count);
				}
			}//取单项数据

			//取“下一页”的链接
			Match pagination = Regex.Match(content, @"pagination(.*?)name\=""pageNo""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!pagination.Success)
				pagination = Regex.Match(content, @"pagination(.*?)name\=""pageNum""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (pagination.Success) {
				Match next = Regex.Match(pagination.Value, @"next(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (next.Success) {
					Match match = Regex.Match(next.Value, @"(?<=href="").*?(?="">)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					if (match.Success) {
						string curUrl = match.Value;
						Match matchpageno = Regex.Match(curUrl, @"(?<=pageNo=)\d+");
						if (!matchpageno.Success)
							matchpageno = Regex.Match(curUrl, @"(?<=pageNum=)\d+");
						if (matchpageno.Success) {
							// The captured text is digits only, so Parse can fail only on a value
							// beyond int range.
							int iCurpage = int.Parse(matchpageno.Value.ToString());
							if (iCurpage == (curpage + 1)) {
								//下一页的内容			
								string nextContent = webRequest.getStringData(curUrl, cc, this.CurrentTemplate.CharSet);
								// An empty next page ends the recursion quietly, with nothing
								// logged.
								if (!String.IsNullOrEmpty(nextContent))
									detachAlbumsByCategoryPage(nextContent, iCurpage, categoryName, curIndex, totalCount);
							}
						}
					}
				}
			}
		}

		#endregion

		#region 获取单个产品详情
		/// <summary>
		/// Fills one Set from its product page: fetches set.Url, picks a folder name, marks the set
		/// Waiting under this site, then adds photos in the order main, variant, description, each
		/// group numbering its photos from 1 again.
		/// </summary>
		public override void detach_items(Obremex.Download.Core.Set @set) {
			string content = webRequest.getStringData(@set.Url, cc, this.CurrentTemplate.CharSet);
			if (String.IsNullOrEmpty(content))
				return;

			if (String.IsNullOrEmpty(Name))
				getShopName(content);

			//直接按型号重命名
			string mainName = "";
			// With FolderSaveRule set to "MaterialCode" the text after the model label up to a
			// double quote is tried first; otherwise, or when absent, the name falls back to the
			// goods title for item pages or the detail-header h3 for others, then the page title,
			// then the shop-name span.
			string rename = App.Global.config.getValue("YouZan.FolderSaveRule");
			if (rename == "MaterialCode")
				mainName = RegexHelper.MatchOnce(content, @"(?<=型号：).*?.(?="")", RegexOptions.Multiline);
			if (String.IsNullOrEmpty(mainName)) {
				//用宝贝名称
				if (this.Type == "item") {
					mainName = RegexHelper.MatchOnce(content, @"(?<=class=""goods-title"">).*?(?=<)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				} else {
					Match match = Regex.Match(content, @"(?<=(class=""tb-detail-hd"">)).*?(?=</div>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					if (match.Success) {
						Match m = Regex.Match(match.Value, @"(?<=(>)).*?(?=</h3>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
						if (m.Success)
							mainName = m.Value.Trim();
					}
				}

				//没有取到宝贝名？咋取哟
				if (String.IsNullOrEmpty(mainName)) {
					string pattern = @"(?<=<title>).*?(?=</title>)";
					Match title = Regex.Match(content, pattern);
					if (title.Success) {
						mainName = title.Value;
					} else {
						mainName = RegexHelper.MatchOnce(content, @"(?<=(?<=shop-name).*?<span>).*?(?=</span>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					}
				}
			}

			// When no source gives a name the set gets no photos and its Status, Parent and
			// AuthMode are left untouched.
			if (String.IsNullOrEmpty(mainName))
				return;

			//删除无效的匹配项
			mainName = HtmlHelper.removeHtmlCode(mainName);
			@set.AuthMode = AuthMode.Normal;
			@set.Parent = this;
			@set.Status = SetStatus.Waiting;
			//去除有赞保留字
			if (mainName.EndsWith("-有赞"))
				mainName = mainName.Substring(0, mainName.Length - "-有赞".Length);
			// Example: a title ending in "-有赞", such as "Cup-有赞", is passed on as "Cup".
			@set.GenerateName(mainName);

			// Each switch enables its group for any value other than "0", so an empty value counts
			// as on.
			string getMainPhoto = App.Global.config.getValue("YouZan.Download.MainPhoto");
			string getSKUPhoto = App.Global.config.getValue("YouZan.Download.SKU");
			string getDescPhoto = App.Global.config.getValue("YouZan.Download.Description");

			if (getMainPhoto != "0")
				createMainPhoto(@set, content, "商品主图");

			if (getSKUPhoto != "0")
				createSkuPhoto(@set, content);

			// Description photos are added only for item pages and are read from the page already
			// fetched.
			if (getDescPhoto != "0" && this.Type == "item")
				createDescriptionPhoto4YouZan(@set, "", content);
				

		}
		#endregion
		/// <summary>
		/// Serves the product's own gallery and, through createSkuPhoto, each variant page under a
		/// variant name. Every slide in the swiper wrapper yields one photo: its src up to the
		/// first jpg, png or gif ending, else the whole quoted src. Ids and indexes run 1, 2, 3 in
		/// slide order.
		/// </summary>
		public void createMainPhoto(Obremex.Download.Core.Set album, string content, string name = "商品主图") {
			YouZanSite site = album.Parent as YouZanSite;

			string imageList = RegexHelper.MatchOnce(content, @"(?<=class=""swiper-wrapper"">).*?(?=swiper-pagination)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			MatchCollection jpgs = RegexHelper.Match(imageList, @"(?<=class=""swiper-image"">).*?(?=</div>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			int i = 1;
			foreach (Match match in jpgs) {
				string photo = RegexHelper.MatchOnce(match.Value, @"(?<=src="").*?.((jpg)|(png)|(gif))", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (String.IsNullOrEmpty(photo))
					photo = RegexHelper.MatchOnce(match.Value, @"(?<=src="").*?(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				string id = i.ToString();
				album.AddPhoto(YouZanPhoto.createPhoto(album, id, i, photo, name));
				i++;
			}
		}

		/// <summary>
		/// Links colour variants to their own pages: each li in the colorTag list gives a variant
		/// name and attrValueId, and each attributeValuesAndPmIdMap entry gives an id before "_"
		/// and a code after "=". Example: an entry holding ["200001696_-6"]=555; yields productId
		/// 200001696 and code 555, so a variant with attrValueId 200001696 fetches the page for
		/// item 555 and adds its gallery.
		/// </summary>
		public void createSkuPhoto(Obremex.Download.Core.Set @set, string content, string attrId = "") {
			YouZanSite site = @set.Parent as YouZanSite;
			//取mainsku
			string mainSku = RegexHelper.MatchOnce(content, @"(?<=YHD_DETAIL.)\d+(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			string colorType = RegexHelper.MatchOnce(content, @"colorTag(.*?)</ul>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (String.IsNullOrEmpty(colorType))
				return;
			MatchCollection typeMatchs = RegexHelper.Match(colorType, @"<li.*?</li>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			//获取返回的数据的格式
			MatchCollection colorMatchs = RegexHelper.Match(content, @"attributeValuesAndPmIdMap\[.*?;", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			//一个宝贝随便打开时，会自动显示个跟第一个宝贝相同类别的内容，而不是最初的类别
			foreach (Match typeMatch in typeMatchs) {
				// The selected variant is the one shown on this page, so it is not fetched again.
				if (typeMatch.Value.Contains("selected"))
					continue;

				//宝贝SKU，属性名称，属性ID
				string typeName = "商品SKU_" + RegexHelper.MatchOnce(typeMatch.Value, @"(?<=attrValueName="").*?(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				string typeId = RegexHelper.MatchOnce(typeMatch.Value, @"(?<=attrValueId="")\d+(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (mainSku == typeId)
					continue;

				//找是否有宝贝的id和类别的ID相同，200001696_-6,200002055_-6
				foreach (Match colorMatch in colorMatchs) {
					string productId = RegexHelper.MatchOnce(colorMatch.Value, @"(?<="")\d+(?=_)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					string code = RegexHelper.MatchOnce(colorMatch.Value, @"(?<=\=).*?(?=;)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					if (mainSku == code)
						continue;

					//找到属性相同的产品ID
					if (typeId == productId) {
						string getUrl = String.Format("http://item.yhd.com/item/{0}", code);
						// Reassigning content does not disturb the loops, because both match lists
						// were taken from the original page beforehand.
						content = site.webRequest.getStringData(getUrl, site.cc, site.CurrentTemplate.CharSet);
						createMainPhoto(@set, content, typeName);
						// Stops at the first matching entry, so each variant adds at most one
						// page.
						break;
					}
				}
			}
		}

		//顺着需要下载的数据抓图片，不回头查找其他类别
		public void createDescriptionPhoto4YouZan(Obremex.Download.Core.Set @set, string url, string content) {
			
			// Takes the text between the goods-detail and shop-info markers; when the set already
			// holds more than 10 photos and App.Global.Token is empty, no description photos are
			// added.
			string detailCode = RegexHelper.MatchOnce(content, @"(?<=class=""goods-detail).*?(?=class=""shop-info)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (@set.Photos.Count > 10 && String.IsNullOrEmpty(App.Global.Token))
				return;

			// Candidate lines come from the template's RequestPhotos4Match; each yields its src up
			// to an image ending, else the whole quoted src, and ht keeps an image shown twice
			// from being added twice.
			List<string> lst = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", detailCode, "YouZan.desc");
			Hashtable ht = new Hashtable();
			int i = 1;
			foreach (string line in lst) {				
				string photo = RegexHelper.MatchOnce(line, @"(?<=src="").*?.(gif|jpg|png)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (String.IsNullOrEmpty(photo))
					photo = RegexHelper.MatchOnce(line, @"(?<=src="").*?(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (!String.IsNullOrEmpty(photo))
					if (!ht.Contains(photo)) {
						ht.Add(photo, "");
						string id = i.ToString();
						@set.AddPhoto(YouZanPhoto.createPhoto(@set, id, i, photo, "商品描述"));
						i++;
					}
			}			
		}		

		/// <summary>
		/// Scans a separately fetched page for every src or background value; a value with no http
		/// image link is kept only if it starts with the listed image host, and each distinct URL
		/// is added once, numbered from 1.
		/// </summary>
		public void createDescriptionPhoto4Tmall(Obremex.Download.Core.Set @set, string url) {
			string content = webRequest.getStringData(url, cc, this.CurrentTemplate.CharSet);
			MatchCollection matchs = RegexHelper.Match(content,
				@"(?<=(src|background)=\"").*?(?=\"")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Hashtable ht = new Hashtable();
			int i = 1;
			foreach (Match match in matchs) {
				string photo = RegexHelper.MatchOnce(match.Value, @"http://.*?\.(gif|jpg|png)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (String.IsNullOrEmpty(photo)) {
					if (!match.Value.StartsWith("http://tu.taobaocdn.com/"))
						continue;
					photo = match.Value;
				}
				if (!ht.Contains(photo)) {
					ht.Add(photo, "");
					string id = i.ToString();
					@set.AddPhoto(YouZanPhoto.createPhoto(@set, id, i, photo, "宝贝描述"));
					i++;
				}
			}
		}

		/// <summary>
		/// Returns top and bottom description images in a new list without adding them to the
		/// album; with both switches at "0" it returns an empty list before any request, and each
		/// section runs only when its switch is exactly "1".
		/// </summary>
		public List<Obremex.Download.Core.Item> createFetchDcPhoto(Obremex.Download.Core.Set album, string url) {
			List<Item> photos = new List<Item>();
			string Top = App.Global.config.getValue("Alibaba.YouZan.Download.Description.Top");
			string Bottom = App.Global.config.getValue("Alibaba.YouZan.Download.Description.Bottom");
			if (Top == "0" && Bottom == "0")
				return photos;

			string content = webRequest.getStringData(url, cc, this.CurrentTemplate.CharSet);
			if (String.IsNullOrEmpty(content))
				return photos;

			// Undoes JSON and HTML escaping so plain patterns match: for example x\/y.jpg becomes
			// x/y.jpg, \" becomes " and &amp; becomes &.
			content = content.Replace("\\/", "/");
			content = content.Replace("\\\"", "\"");
			content = content.Replace("&amp;", "&");

			if (Top == "1") {
				// Takes the object body after DcTopRight":{ up to the first closing brace, so a
				// nested brace cuts it short; lazy-load values give the image links, numbered from
				// 1 separately in each section.
				string node = RegexHelper.MatchOnceSingleLine(content, @"(?<=(DcTopRight)"":{).*?(?=})");
				if (!String.IsNullOrEmpty(node)) {
					MatchCollection matchs = RegexHelper.Match(node,
						@"(?<=data-ks-lazyload=\"")(.*?)(?=\"")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					int i = 1;
					foreach (Match match in matchs) {
						string photo = RegexHelper.MatchOnceSingleLine(match.Value, @"http://.*?\.(gif|jpg|png)");
						if (!String.IsNullOrEmpty(photo)) {
							string id = i.ToString();
							photos.Add(YouZanPhoto.createPhoto(album, id, i, photo, "描述顶图"));
							i++;
						}
					}
				}
			}

			if (Bottom == "1") {
				string node = RegexHelper.MatchOnceSingleLine(content, @"(?<=(DcBottomRight)"":{).*?(?=})");
				if (!String.IsNullOrEmpty(node)) {
					MatchCollection matchs = RegexHelper.Match(node,
						@"(?<=data-ks-lazyload=\"")(.*?)(?=\"")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					int i = 1;
					foreach (Match match in matchs) {
						string photo = RegexHelper.MatchOnceSingleLine(match.Value, @"http://.*?\.(gif|jpg|png)");
						if (!String.IsNullOrEmpty(photo)) {
							string id = i.ToString();
							photos.Add(YouZanPhoto.createPhoto(album, id, i, photo, "描述底图"));
							i++;
						}
					}
				}
			}

			return photos;
		}
	}
}
