/*
 * Shows the lobby's event list and the selected event's picture and text. StaticData.listEventData
 * is the shared source: CreateListEvent builds one button per entry, each given its index and
 * ChangeImage, and ChangeImage fills the detail panel from that entry. Pictures are downloaded on
 * demand by LoadImageEvent and kept on the entry, so later selections reuse them. UpdateEventData
 * replaces the list with four fixed events, starts image and thumbnail downloads for each, and
 * rebuilds the buttons after a short wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class LobbyEvent : MonoBehaviour {
	public ArrowRectScroll arrowScrollScript;
	public ScrollRect scrollRectTable;
	public GameObject loadingIcon;
	public GameObject loadingBtn;
	public Image imgEvent;
	public Text textEvent;
	public Transform parentList;
	public GameObject prefabButtonEvent;
	/// <summary>
	/// Index of the event shown in the detail panel; LoadImageEvent compares against it to decide
	/// whether a finished download should be displayed.
	/// </summary>
	private int index;
	private List<GameObject> listGameObj = new List<GameObject>();

	void Start() {
		CreateListEvent();
	}

	public void RefreshListEvent() {
		CreateListEvent();
	}

	public void ChangeImage(int i) {
		// Other panels are closed and the text scrolls back to the top before the new event is
		// shown; the event panel is opened last, after image and text are set.
		LobbySystem.instance.CloseAllPanelCondition();
		scrollRectTable.verticalNormalizedPosition = 1f;
		index = i;
		// Uses the stored sprite when present. Otherwise LoadImageEvent downloads it and sets
		// imgEvent when done, if this event is still the one shown.
		if (StaticData.listEventData[index].spriteImage != null) {
			loadingIcon.SetActive(false);
			imgEvent.gameObject.SetActive(true);
			imgEvent.sprite = StaticData.listEventData[index].spriteImage;
		}
		else {
			StartCoroutine(LoadImageEvent(i));
		}

		// Text is hidden when the content is null or empty, so an event with no text shows only
		// its picture.
		if (StaticData.listEventData[index].eventContent == string.Empty || StaticData.listEventData[index].eventContent == null) {
			textEvent.gameObject.SetActive(false);
		}
		else {
			textEvent.gameObject.SetActive(true);
			textEvent.text = StaticData.listEventData[index].eventContent;
		}
		LobbySystem.instance.BtnPanelEvent();
	}
	private void ClearList() {
		for (int z = 0; z < listGameObj.Count; z++) {
			Destroy(listGameObj[z]);
		}
		listGameObj.Clear();
	}
	/// <summary>
	/// Old buttons are destroyed before new ones are made, so each call leaves exactly one button
	/// per entry in StaticData.listEventData.
	/// </summary>
	private void CreateListEvent() {
		ClearList();

		for(int i = 0, count = StaticData.listEventData.Count; i < count; i++) {
			GameObject btn = Instantiate(prefabButtonEvent);
			btn.transform.SetParent(parentList);
			// SetParent keeps the world transform, so the local values are reset to place the
			// button at the parent's origin with unit scale.
			btn.transform.localPosition = Vector3.zero;
			btn.transform.localEulerAngles = Vector3.zero;
			btn.transform.localScale = Vector3.one;
			// Each button is given its own list index together with ChangeImage.
			btn.GetComponent<ButtonLobbyEvent>().Init(i, ChangeImage);
			listGameObj.Add(btn);
		}

		arrowScrollScript.InitDirArrow();
	}
	public void OpenEvent() {
		// Nothing opens for an empty URL or the literal text 'undefined'. The URL comes from the
		// event last chosen in ChangeImage; index starts at 0, so before any choice it is the
		// first event's.
		if (!string.IsNullOrEmpty(StaticData.listEventData[index].urlEvent) && StaticData.listEventData[index].urlEvent != "undefined") {
			Application.OpenURL(StaticData.listEventData[index].urlEvent);
		}
	}
	private void UpdateEventData() {
		// The shared list is emptied first, so the four events below replace whatever was there.
		StaticData.listEventData.Clear();
		string urlLink = string.Empty;
		string urlThumbLink = string.Empty;
		// The host used for the image URLs depends on the run environment; for any other value
		// urlLink stays empty.
		switch (NetworkConfig.runEnvironment) {
			case NetworkConfig.EnvironmentType.Staging:
				urlLink = "192.168.0.11";
				break;
			
			case NetworkConfig.EnvironmentType.Development:
				urlLink = "203.0.113.10";
				break;
			
			case NetworkConfig.EnvironmentType.Production:
				urlLink = "poker-gate.example";
				break;
			
			case NetworkConfig.EnvironmentType.Local:
				urlLink = "127.0.0.1";
				break;
			
			default:
				break;
		}
		urlThumbLink = urlLink + "/casino/image/event/";

		EventData kentuLucky = new EventData();

		// The same variable is given a new EventData before each entry, so each Add stores a
		// separate object, with eventIDs 0 to 3.
		kentuLucky = new EventData();
		kentuLucky.eventID = 0;
		kentuLucky.urlThumbnail = "http://" + urlThumbLink + "button-luckyjackpot.png";
		kentuLucky.urlImage = "http://" + urlThumbLink + "event-luckyjackpot.jpg";
		kentuLucky.eventContent = "Halo Qualarel,\n\nBuktikan kalau kamu jagonya dalam keberuntungan pada event “Lucky Jackpot” yang diadakan pada masa Pre-Launch Ixmezo Poker yang dimulai tanggal 3 Juni 2016 nanti.\n\nPada event ini pemain memiliki kesempatan untuk mendapatkan hadiah yang menarik dari Ixmezo Poker, sudah dapat Jackpot bisa dapat hadiah langsung juga, Kapan lagi?\n\nBagi kalian yang bisa mejadi orang pertama yang mendapatkan Jackpot Royal Flush akan mendapatkan hadiah 1 Samsung S7!\n\nUntuk mengikuti event ini, silahkan Kirimkan Screenshot ketika mendapatkan Jackpot ke email cs@poker-support.example dengan format sebagai berikut :\n\nSubject            : Event Lucky Jackpot\nNama              :\nLogin ID           :\nEmail               :\n\nPastikan kamu tidak melewati event ini dan buktikan bahwa kamu adalah yang paling beruntung di Ixmezo Poker.\n\n*Event tidak berlaku bagi staff dan karyawan Ixmezo Apps\n\n";
		StaticData.listEventData.Add(kentuLucky);

		kentuLucky = new EventData();
		kentuLucky.eventID = 1;
		kentuLucky.urlThumbnail = "http://" + urlThumbLink + "button-toprichest.png";
		kentuLucky.urlImage = "http://" + urlThumbLink + "event-toprichest.jpg";
		kentuLucky.eventContent = "Halo Qualarel,\n\nIxmezo Poker akan memasuki periode Pre-Launch pada tanggal 3 Juni 2016. Pada masa ini, Ixmezo Poker menantang kamu untuk menjadi Dewa Poker dengan meraih ranking tertinggi pada kategori Top Richest.\n\nUntuk menjadi Top Richest, pemain wajib bertanding dan memenangkan setiap pertandingan untuk mengumpulkan Chips yang banyak. Akan diberikan hadiah bagi pemain yang dapat meraih posisi pertama pada ranking Top Richest ini.\n\nEvent akan berlangsung selama periode Pre-Launch berlangsung sampai Pre-Launch berakhir\n\nHadiah : Speaker Harman Kardon (1 pcs)\n\nMenu Ranking akan diupdate setiap 1 hari sekali\n\nBuktikan kamu memang Pecinta Poker dengan menjadi Top Ranking di Ixmezo Poker.\n\n*Event tidak berlaku bagi staff dan karyawan Ixmezo Apps\n\n";
		StaticData.listEventData.Add(kentuLucky);

		kentuLucky = new EventData();
		kentuLucky.eventID = 2;
		kentuLucky.urlThumbnail = "http://" + urlThumbLink + "button-maindapatpulsa.png";
		kentuLucky.urlImage = "http://" + urlThumbLink + "event-maindapatpulsa.jpg";
		kentuLucky.eventContent = "Halo Qualarel,\n\nCuma main  dapat pulsa gratis? Hanya ada di Ixmezo Poker! Karena pada masa Pre-Launch yang dimulai pada tanggal 3 Juni 2016 ini, Ixmezo poker akan bagi-bagi pulsa.\n\nIxmezo Poker akan bagi-bagi pulsa Rp 25.000 untuk 200 pemain yang bermain paling lama selama masa Pre-Launch dengan total waktu minimal selama 4 jam.\n\nSangat mudah bukan? Tunggu apalagi? Pastikan kamu menginstall Ixmezo Poker saat Pre-Launch dimulai tanggal 3 Juni 2016 nanti dan tidak melewatkan event ini.\n\nIngat! Semakin lama kamu bermain, maka semakin besar kesempatan kamu untuk mendapatkan pulsa gratisan ini!\n\n*Event tidak berlaku bagi staff dan karyawan Ixmezo Apps\n\n";
		StaticData.listEventData.Add(kentuLucky);

		kentuLucky = new EventData();
		kentuLucky.eventID = 3;
		kentuLucky.urlThumbnail = "http://" + urlThumbLink + "button-bugfinding.png";
		kentuLucky.urlImage = "http://" + urlThumbLink + "event-bugfinding.jpg";
		kentuLucky.eventContent = "Halo Qualarel,\n\nAkhirnya kabar baik yang ditunggu-tunggu telah tiba! Ixmezo Poker akan memasuki masa Pre-Launch pada tanggal 03 Juni 2016. Untuk menyambut  masa Pre-Launch, Ixmezo Poker menantang seluruh pemain untuk menemukan BUG didalam game, dan tentunya telah disiapkan hadiah menarik untuk para 5 pemenang.\n\nBerikut adalah cara untuk mengikuti Event Bug Finding :\n\n1.Pemain diharuskan melakukan Screenshot/Screen Recorder atau Video Bug yang ditemukan.\n2.Player bisa mengirimkan lebih dari 1 bug screenshot / video.\n3.Memberikan penjelasan tentang kiriman bug tersebut.\n4.Pemenang akan dipilih berdasarkan penjelasan terbaik dari laporan bug yang dikirim\n5.Diharapkan tidak memberikan Bug yang sudah di temukan oleh tim Ixmezo Poker. List Bug tersebut dapat dilihat link ini Bug List\n\nHadiah : Voucher Pulsa 100.000 untuk 5 orang\n\nSilahkan Kirimkan Screenshot/Video bug yang kamu temukan ke email cs@poker-support.example dengan format sebagai berikut :\n\nSubject            : Event Bug Finding CBT\nNama              :\nLogin ID           :\nEmail               :\n\nBuktikan kamu adalah seorang Dewa Poker dengan menemukan bug-bug yang terdapat di dalam Ixmezo Poker, Jangan sampai ketinggalan event ini ya guys.\n\n*Event tidak berlaku bagi staff dan karyawan Ixmezo Apps\n\n";
		StaticData.listEventData.Add(kentuLucky);
		
		// Image and thumbnail downloads for every entry start together, not one after another.
		for (int i = 0, count = StaticData.listEventData.Count; i < count; i++) {
			StartCoroutine(LoadImageEvent(i));
			StartCoroutine(LoadThumbnailEvent(i));
		}

		// Started by name, this coroutine can be stopped with StopCoroutine("LoadPrefab"); its
		// rebuild does not wait for the downloads above.
		StartCoroutine("LoadPrefab");
	}

	IEnumerator LoadImageEvent(int index) {
		// Nothing happens when the sprite is already stored, so repeated selections do not
		// download again.
		if (StaticData.listEventData[index].spriteImage == null) {
			// The loading icon replaces the picture while the download runs.
			loadingIcon.SetActive(true);
			imgEvent.gameObject.SetActive(false);

			// A stored full address is used as it is; a file name is looked up in the event folder.
			string urlImage = StaticData.listEventData[index].urlImage.StartsWith("http") ? StaticData.listEventData[index].urlImage : string.Format("http://{0}/casino/image/event/{1}", NetworkConfig.backendIPAddress, StaticData.listEventData[index].urlImage);
			WWW www = new WWW(urlImage); 
			yield return www;
			
			// The sprite spans the whole texture, with its pivot at the centre. A failed download
			// is not stored, so choosing the event again tries again; only the event on show
			// gets the image.
			Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			if (string.IsNullOrEmpty(www.error)) {
				StaticData.listEventData[index].spriteImage = sp;
			}
			www.Dispose();
			// The parameter shadows the field: this.index is the event currently shown, so a
			// download for an event the user has since left does not overwrite the panel.
			if (index == this.index) {
				loadingIcon.SetActive(false);
				imgEvent.gameObject.SetActive(true);
				imgEvent.sprite = sp;
			}
		}
	}

	IEnumerator LoadThumbnailEvent(int index) {
		// Same URL rule as the full image: a value starting with 'http' is used as it is, and
		// anything else is joined to the backend address.
		string urlThumbnail = StaticData.listEventData[index].urlThumbnail.StartsWith("http") ? StaticData.listEventData[index].urlThumbnail : string.Format("http://{0}/casino/image/event/{1}", NetworkConfig.backendIPAddress, StaticData.listEventData[index].urlThumbnail);
		WWW www = new WWW(urlThumbnail); 
		yield return www;
		
		Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		if (string.IsNullOrEmpty(www.error)) {
			// Only the stored thumbnail changes; nothing on screen is updated here, and a failed
			// download leaves the entry without a thumbnail.
			StaticData.listEventData[index].spriteThumbnail = sp;
		}
		www.Dispose();
	}
	IEnumerator LoadPrefab() {
		loadingBtn.SetActive(true);
		// loadingBtn is shown for a fixed 1.5 seconds before the buttons are rebuilt from the
		// refreshed list.
		yield return new WaitForSeconds(1.5f);
		loadingBtn.SetActive(false);
		CreateListEvent();
	}
}
