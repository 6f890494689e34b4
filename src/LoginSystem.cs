/*
 * Drives the login scene. On start it checks any stored session with the server and, when the
 * first-install flag is set, reports the device identifier. It then offers guest, phone SMS,
 * email, Google Play and Facebook login, and linking those accounts to the current player. Each
 * button or popup action builds an APIRequest: form fields go either plain or as encrypted value
 * plus IV pairs, a parser turns the JSON reply into a typed response, a callback consumes it, and
 * CoreAPI's coroutine sends it. Successful callbacks copy profile, currency, title and linked ids
 * into StaticData, persist the session, register it over the socket and change scene. Popup state
 * is shared through StaticData.popupState, the overlay, the verification panel and tempPopup,
 * which Update reads to decide what Escape closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CasinoMiniJSON;

using Facebook.Unity;

using SA.Common.Pattern;
using System;

/// <summary>
/// Expects the serialized references below to be assigned in the scene. Start, Update and
/// DefaultPopupCondition use overlay, popupGuestWarning and popupVerification directly, and every
/// Create method uses parentPopup and its prefab the same way.
/// </summary>
public class LoginSystem : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Start and cleared in OnDestroy. It is null before the first Start runs
    /// and again once the component is destroyed, so code reaching it from elsewhere has to allow
    /// for that.
    /// </summary>
    public static LoginSystem instance;

    /// <summary>
    /// Parent for every instantiated popup. SetParent keeps the world position by default, so each
    /// Create method resets local position, rotation and scale right after it to place the popup in
    /// the parent's own frame.
    /// </summary>
    public Transform parentPopup;
    /// <summary>
    /// Dimming layer behind popups. Each Create method and Btn_Guest turn it on, and
    /// DefaultPopupCondition turns it off. It is never destroyed, only toggled.
    /// </summary>
    public GameObject overlay;
    /// <summary>
    /// Prefabs instantiated on demand. Each must carry the component its Create method asks for:
    /// IxmezoEmailLink, IxmezoLogin, IxmezoRegister, IxmezoLoginPhone, IxmezoPhoneChange and
    /// IxmezoPhoneForgot. The GetComponent result is used at once to call Init.
    /// </summary>
    public GameObject prefabIxmezoLink;
    public GameObject prefabIxmezoLogin;
    public GameObject prefabIxmezoRegister;
    public GameObject prefabPopPhoneLogin;
    public GameObject prefabPopPhoneChangePass;
    public GameObject prefabPopPhoneForgetPass;
    /// <summary>
    /// Scene panels that are toggled with SetActive rather than instantiated. Btn_Guest shows the
    /// guest warning. A status 1 reply from the SMS request shows the verification panel.
    /// </summary>
    public GameObject popupGuestWarning;
    public GameObject popupVerification;
    /// <summary>
    /// Source of the number for the SMS request, the resend and the code check. All three read its
    /// current text, so editing it between steps sends a different number to each endpoint.
    /// </summary>
    public InputField phoneNumber;
    /// <summary>
    /// Code typed into the verification panel. PopVerifBtnOK only sends it when it is longer than
    /// three characters.
    /// </summary>
    public InputField verificationCode;

    /// <summary>
    /// Cover and countdown label shown while a resend is blocked. CooldownResend writes the
    /// remaining seconds into the label on each tick and hides the cover at zero.
    /// </summary>
    public GameObject verifResendCover;
    public Text verifResendText;

    public Text guestPopWarningTitle;
    public Text guestPopWarningContent;
    public Text verifPopTextInfo;

    /// <summary>
    /// Holds the credential identifier a popup hands over. The phone methods send it under
    /// mobileNo, while the email register, login, link and link-write methods send it under email.
    /// Nothing in this class assigns it, so it has to be filled before those requests are built.
    /// </summary>
    [HideInInspector]
    public string mobileNoLogin;
    /// <summary>
    /// Password paired with mobileNoLogin. Phone login sends it as userPass and the email methods
    /// send it as userEmailPass. With encryption on, ToString is called on it, so it must not be
    /// null by then.
    /// </summary>
    [HideInInspector]
    public string verifCodeLogin;
    [HideInInspector]
    public string newPassword;
    /// <summary>
    /// Most recent popup made by a Create method, or the popup handed to ValidatePhoneChangePass.
    /// Update and DestroyPopupGameObj destroy it. Unity's overloaded equality makes a destroyed
    /// object compare equal to null, so the checks on it turn false once the destroy has run.
    /// </summary>
    private GameObject tempPopup;
    /// <summary>
    /// Seconds left before the SMS code may be requested again. PopVerifBtnResend only sends when
    /// this is exactly 0, which is both its initial value and the value CooldownResend stops at.
    /// </summary>
    private int cooldown;
    /// <summary>
    /// Device identifier for the first-install report. It is only assigned in Start when that
    /// branch runs, and FirstInstallCallback saves it afterwards.
    /// </summary>
    private string IMEI;
    /// <summary>
    /// True while the mandatory create-character warning from CheckSessionCallback is on screen.
    /// Update ignores Escape while it is set, so the warning can only be left through its button,
    /// which calls GoToCreateCharacter and clears the flag.
    /// </summary>
    private bool isCreateCharWarning;

    /// <summary>
    /// Handles of the last instance each Create method made. Each creation overwrites the handle
    /// and tempPopup without looking at an earlier instance, so only the newest popup is reachable
    /// from here.
    /// </summary>
    private GameObject popupRegister;
    private GameObject popupLogin;
    private GameObject popupLinkEmail;
    private GameObject popupLoginPhone;
    private GameObject popupPhoneForgotPass;
    private GameObject popupPhoneChangePass;

    #region Login/Link Google/FB

    /// <summary>
    /// Counts finished Facebook Graph callbacks for the current login or link attempt. FBDataCheck
    /// and FBDataLinkCheck send the server request when they see the second one and reset the count
    /// to 0. A Graph error also resets it.
    /// </summary>
    private int dataFBCount;
    /// <summary>
    /// Social profile gathered from Google Play or the Facebook Graph replies and sent with the
    /// social login and link requests. The object is reused across attempts, and every field the
    /// senders read is overwritten on each attempt rather than cleared in between.
    /// </summary>
    private UserSocialProfileData userSocialData = new UserSocialProfileData();

    #endregion

    /// <summary>
    /// Startup sequence. It hides this class's panels and shows the spinner for any scene. Only in
    /// the scene named Login does it then validate a stored session or prepare a first-time player,
    /// and, independently, send the first-install report. The session check and the install report
    /// can both be in flight at once, each with its own callback.
    /// </summary>
    void Start()
    {
        // Assigned first, so LoginSystem.instance already points here when any request started
        // below completes.
        instance = this;
        DefaultPopupCondition();
        // The spinner goes on for every scene. Both outer branches below turn it off again, and
        // the session branch turns it back on while its request runs.
        GlobalSystem.instance.ShowLoadingRotation(true);

        #region CheckSession

        if (Application.loadedLevelName == "Login")
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            // Records the current scene name through SceneUtility before any request that could
            // lead to a scene change is started.
            SceneUtility.currentScene = Application.loadedLevelName;

            // A non-empty session id in StaticData stands for an earlier login. Whether it is
            // still valid is decided by the server's reply: CheckSessionCallback clears it from
            // memory and storage on an error.
            if (!string.IsNullOrEmpty(StaticData.apiSession))
            {
                #region Get & Check Session API

                GlobalSystem.instance.ShowLoadingRotation(true);

                APIRequest request = new APIRequest();

                request.apiName = "axhCheckSession.php";
                Debug.Log("Checking current session");
                request.callback = CheckSessionCallback;
                // CheckSessionCallback casts the response to the CheckSessionAPIResponse this
                // parser builds, so parser and callback have to stay paired. Every request in this
                // class follows the same pairing rule, and a mismatch would fail at the cast.
                request.parser = CheckSessionResponseParser;

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
                #endregion
            }
            else
            {
                // Without a session the player is treated as new. All five settings are saved as
                // enabled before LoadLocalSettingData runs, so the load that follows reads these
                // defaults instead of older values.
                ResetSettingsFirstTimer();
                // just load the settings data
                GlobalSystem.instance.LoadLocalSettingData();
            }

            // Runs whether or not a session exists, whenever DataUtility.LoadFirstTimeInstall
            // returns true. FirstInstallCallback then saves IMEI through SaveFirstTimeInstall on
            // both success and error.
            if (DataUtility.LoadFirstTimeInstall())
            {
                #region Check First Install API

                if (Application.isMobilePlatform)
                {
                    // On mobile devices the platform's unique device identifier is reported.
                    // Editor and desktop runs send a fixed text instead, so the Imei field always
                    // has a value.
                    IMEI = SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    IMEI = "Test from Editor";
                }

                APIRequest request = new APIRequest();

                request.apiName = "axhFirstInstall.php";

                List <SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
                // With encryption on, each value travels as two fields: the ciphertext under the
                // plain key and its IV under the key with the iv prefix. With encryption off, only
                // the plain value is sent. Every request in this class uses this layout.
                if (NetworkConfig.IsUsingEncryption)
                {
                    // Indices used below follow the order of the Add calls, so encryptions[0] is
                    // the IMEI. The multi-field requests depend on the same ordering, and
                    // reordering an Add would send a value under the wrong key.
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(IMEI.ToString()));

                    request.formData.AddField("Imei", encryptions[0].encrypted);
                    request.formData.AddField("ivImei", encryptions[0].iv);
                }
                else
                {
                    request.formData.AddField("Imei", IMEI);
                }

                request.callback = FirstInstallCallback;
                request.parser = FirstInstallResponseParser;

                // The strings read from the list are already in the form, so emptying the local
                // list leaves the request's fields as they are.
                encryptions.Clear();

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
                #endregion
            }
        }
        else
        {
            // Outside the Login scene no startup request is sent; the spinner turned on above is
            // simply hidden.
            GlobalSystem.instance.ShowLoadingRotation(false);
        }

        #endregion
    }

    /// <summary>
    /// Clears the static handle so LoginSystem.instance does not keep pointing at a destroyed
    /// component after the scene changes.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Maps the Escape key, which is also the Android back button in Unity, to closing the topmost
    /// layer. Nothing happens while GlobalSystem reports loading or while the forced
    /// create-character warning is up. The branches below decide between global popups, this
    /// class's panels and the exit prompt.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            // The create-character warning must stay until its button sends the player to
            // character creation, so Escape is swallowed here.
            if (isCreateCharWarning)
            {
                return;
            }

            if (StaticData.popupState == EnumData.PopupState.on)
            {
                // With a global popup on top of the verification panel or a local popup, only
                // CloseAllPopup runs. The panel or popup underneath stays open for the next
                // Escape.
                if (popupVerification.activeSelf || tempPopup != null)
                {
                    GlobalSystem.instance.CloseAllPopup();
                }
                else
                {
                    // No local layer is open, so this class's panels are reset too, which also
                    // sets popupState back to off.
                    DefaultPopupCondition();
                    GlobalSystem.instance.CloseAllPopup();
                }
            }
            else
            {
                // Checks run in order, so the verification panel is handled before tempPopup. When
                // both are open, two presses are needed: the first hides the panel, the second
                // destroys the popup.
                if (StaticData.popupState == EnumData.PopupState.off &&
                    popupVerification.activeSelf)
                {
                    DefaultPopupCondition();
                }
                else if (StaticData.popupState == EnumData.PopupState.off &&
                         tempPopup != null)
                {
                    DefaultPopupCondition();
                    // Destroy finishes at the end of the frame. After that, Unity's null
                    // comparison makes tempPopup read as null, so a later Escape falls through to
                    // the exit prompt.
                    Destroy(tempPopup);
                }
                else
                {
                    // Nothing of this class is open, so Escape asks to quit. popupState is set on
                    // before the prompt opens, so the next Escape closes the prompt instead of
                    // opening another.
                    StaticData.popupState = EnumData.PopupState.on;
                    GlobalSystem.instance.SetPopupConfirmExitGame();
                }
            }
        }
    }

    /// <summary>
    /// Saves background music, sound effects, vibration, effects and notifications as enabled. It
    /// is called only from Start, when no session id is held.
    /// </summary>
    void ResetSettingsFirstTimer()
    {
        GlobalUtility.SaveSettingBGM(true);
        GlobalUtility.SaveSettingSFX(true);
        GlobalUtility.SaveSettingVibration(true);
        GlobalUtility.SaveSettingEffect(true);
        GlobalUtility.SaveSettingNotification(true);
    }

    void ChangeScene()
    {
    }

    #region Popup login

    // DISABLE ALL POPUP/WARNING/OVERLAY
    void DefaultPopupCondition()
    {
        // Hides the overlay, guest warning and verification panel and marks popups as off. It does
        // not destroy tempPopup or any instantiated popup; DestroyPopupGameObj and Update destroy
        // those themselves after calling it.
        overlay.SetActive(false);
        popupGuestWarning.SetActive(false);
        popupVerification.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    /// <summary>
    /// Creates the registration popup and wires three actions: close, switch to the login popup,
    /// and submit through RegisterEmail.
    /// </summary>
    void CreatePopupRegister()
    {
        overlay.SetActive(true);
        popupRegister = Instantiate(prefabIxmezoRegister);
        // SetParent keeps world coordinates by default, so the local transform is reset next to
        // fit the popup into parentPopup.
        popupRegister.transform.SetParent(parentPopup);
        // Registration popup sits at local z -100, while the other popups sit at the local origin.
        popupRegister.transform.localPosition = new Vector3(0, 0, -100);
        popupRegister.transform.localEulerAngles = Vector3.zero;
        popupRegister.transform.localScale = Vector3.one;
        popupRegister.GetComponent<IxmezoRegister>().Init(ClosePopupRegisterLoginLink, PopRegisOpenPopupLogin, RegisterEmail);
        // Recorded as the current popup so Escape and DestroyPopupGameObj can destroy it.
        tempPopup = popupRegister;
    }

    /// <summary>
    /// Creates the email login popup. Its third Init argument is null, so it gets only a close
    /// action and the LoginEmail submit.
    /// </summary>
    void CreatePopupLogin()
    {
        overlay.SetActive(true);
        popupLogin = Instantiate(prefabIxmezoLogin);
        popupLogin.transform.SetParent(parentPopup);
        popupLogin.transform.localPosition = Vector3.zero;
        popupLogin.transform.localEulerAngles = Vector3.zero;
        popupLogin.transform.localScale = Vector3.one;
        popupLogin.GetComponent<IxmezoLogin>().Init(ClosePopupRegisterLoginLink, LoginEmail, null);
        tempPopup = popupLogin;
    }

    /// <summary>
    /// Creates the link popup. Its submit runs LinkEmail, which sends the typed email and password
    /// to attach them to the current player.
    /// </summary>
    void CreatePopupLinkEmail()
    {
        overlay.SetActive(true);
        popupLinkEmail = Instantiate(prefabIxmezoLink);
        popupLinkEmail.transform.SetParent(parentPopup);
        popupLinkEmail.transform.localPosition = Vector3.zero;
        popupLinkEmail.transform.localEulerAngles = Vector3.zero;
        popupLinkEmail.transform.localScale = Vector3.one;
        popupLinkEmail.GetComponent<IxmezoEmailLink>().Init(ClosePopupRegisterLoginLink, LinkEmail);
        tempPopup = popupLinkEmail;
    }

    /// <summary>
    /// Creates the phone login popup with four actions: close, submit through ValidatePhoneLogin,
    /// and open the change-password or forgot-password popups. The latter two become tempPopup
    /// while this one stays in the scene.
    /// </summary>
    void CreatePopupLoginPhone()
    {
        overlay.SetActive(true);
        popupLoginPhone = Instantiate(prefabPopPhoneLogin);
        popupLoginPhone.transform.SetParent(parentPopup);
        popupLoginPhone.transform.localPosition = Vector3.zero;
        popupLoginPhone.transform.localEulerAngles = Vector3.zero;
        popupLoginPhone.transform.localScale = Vector3.one;
        popupLoginPhone.GetComponent<IxmezoLoginPhone>().Init(ClosePopupPhone, ValidatePhoneLogin, OpenChangePassword, OpenForgotPassword);
        tempPopup = popupLoginPhone;
    }

    /// <summary>
    /// Creates the change-password popup. Its submit runs ValidatePhoneChangePass, which receives
    /// the popup object to destroy later.
    /// </summary>
    void CreatePopupChangePasswordPhone()
    {
        overlay.SetActive(true);
        popupPhoneChangePass = Instantiate(prefabPopPhoneChangePass);
        popupPhoneChangePass.transform.SetParent(parentPopup);
        popupPhoneChangePass.transform.localPosition = Vector3.zero;
        popupPhoneChangePass.transform.localEulerAngles = Vector3.zero;
        popupPhoneChangePass.transform.localScale = Vector3.one;
        popupPhoneChangePass.GetComponent<IxmezoPhoneChange>().Init(ClosePopupPhone, ValidatePhoneChangePass);
        tempPopup = popupPhoneChangePass;
    }

    /// <summary>
    /// Creates the forgot-password popup. Its submit runs ValidatePhoneForgotPass with the number
    /// held in mobileNoLogin.
    /// </summary>
    void CreatePopupForgotPasswordPhone()
    {
        overlay.SetActive(true);
        popupPhoneForgotPass = Instantiate(prefabPopPhoneForgetPass);
        popupPhoneForgotPass.transform.SetParent(parentPopup);
        popupPhoneForgotPass.transform.localPosition = Vector3.zero;
        popupPhoneForgotPass.transform.localEulerAngles = Vector3.zero;
        popupPhoneForgotPass.transform.localScale = Vector3.one;
        popupPhoneForgotPass.GetComponent<IxmezoPhoneForgot>().Init(ClosePopupPhone, ValidatePhoneForgotPass);
        tempPopup = popupPhoneForgotPass;
    }

    #endregion

    #region All OnClick Action

    /// <summary>
    /// Close action of the register, login and link popups. It only resets this class's panels and
    /// state; the popup instance is not destroyed here.
    /// </summary>
    void ClosePopupRegisterLoginLink()
    {
        DefaultPopupCondition();
    }

    /// <summary>
    /// Switch from the registration popup to login. State is reset first, then the login popup is
    /// created and replaces tempPopup.
    /// </summary>
    void PopRegisOpenPopupLogin()
    {
        DefaultPopupCondition();
        overlay.SetActive(true);
        CreatePopupLogin();
    }

    /// <summary>
    /// Close action of the phone popups. Like the email close action, it resets panels and state
    /// without destroying the instance.
    /// </summary>
    void ClosePopupPhone()
    {
        DefaultPopupCondition();
    }

    /// <summary>
    /// Opened from the phone login popup. The new popup becomes tempPopup, so Escape destroys it
    /// rather than the login popup.
    /// </summary>
    void OpenChangePassword()
    {
        CreatePopupChangePasswordPhone();
    }

    /// <summary>
    /// Same as OpenChangePassword but for the forgot-password popup.
    /// </summary>
    void OpenForgotPassword()
    {
        CreatePopupForgotPasswordPhone();
    }

    /// <summary>
    /// Phone login submit. It sends mobileNoLogin with verifCodeLogin as the password, and
    /// PhoneLoginCallback continues. The spinner is turned on here and off in the callback.
    /// </summary>
    void ValidatePhoneLogin()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLoginPhoneNumber.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            // encryptions[0] is the password and encryptions[1] the number, matching the Add order
            // that the field lines below index into.
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));

            request.formData.AddField("userPass", encryptions[0].encrypted);
            request.formData.AddField("mobileNo", encryptions[1].encrypted);

            request.formData.AddField("ivUserPass", encryptions[0].iv);
            request.formData.AddField("ivMobileNo", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("userPass", verifCodeLogin);
            request.formData.AddField("mobileNo", mobileNoLogin);
        }

        // PhoneLoginCallback destroys tempPopup as its first step, whatever the reply.
        request.callback = PhoneLoginCallback;
        request.parser = PhoneLoginResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Forgot-password submit. It sends only the number in mobileNoLogin. ForgotPasswordCallback
    /// resets the panels and shows the server's message.
    /// </summary>
    void ValidatePhoneForgotPass()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhForgotPassword.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));

            request.formData.AddField("mobileNo", encryptions[0].encrypted);
            request.formData.AddField("ivMobileNo", encryptions[0].iv);
        }
        else
        {
            request.formData.AddField("mobileNo", mobileNoLogin);
        }

        request.callback = ForgotPasswordCallback;
        request.parser = ForgotPasswordResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Sends no request. It records the given popup as tempPopup and shows a message keyed
    /// createchar_validate_phone_pwd; confirming that message runs DestroyPopupGameObj, which
    /// removes the popup.
    /// </summary>
    void ValidatePhoneChangePass(GameObject popupChangePass)
    {
        tempPopup = popupChangePass;
        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "createchar_validate_phone_pwd", string.Empty, DestroyPopupGameObj);
    }

    /// <summary>
    /// Resets this class's panels and destroys the recorded popup. Used as a message action and as
    /// the first step of PhoneLoginCallback.
    /// </summary>
    void DestroyPopupGameObj()
    {
        DefaultPopupCondition();
        Destroy(tempPopup);
    }

    /// <summary>
    /// Cancel on the guest warning. It hides all of this class's panels without changing loginType.
    /// </summary>
    public void Btn_Cancel()
    {
        DefaultPopupCondition();
    }

    /// <summary>
    /// Guest login after the warning. loginType is set to guest first because the login_type field
    /// carries that enum value's name. The other fields are fixed: platform_id 2, and empty social
    /// id, name, avatar and email.
    /// </summary>
    public void Btn_OK()
    {
        StaticData.loginType = EnumData.LoginType.guest;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        // The endpoint name is read from StaticData.apiLoginGuest rather than written inline as in
        // the other requests.
        request.apiName = StaticData.apiLoginGuest;

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            // Six values are encrypted in field order. The four empty strings are encrypted too,
            // so each of the six keys gets a ciphertext and an IV, just as in the plain branch
            // where all six keys are present.
            encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.loginType.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt("2"));

            encryptions.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(string.Empty));

            request.formData.AddField("login_type", encryptions[0].encrypted);
            request.formData.AddField("platform_id", encryptions[1].encrypted);
            request.formData.AddField("sosmed_id", encryptions[2].encrypted);
            request.formData.AddField("sosmed_name", encryptions[3].encrypted);
            request.formData.AddField("url_avatar", encryptions[4].encrypted);
            request.formData.AddField("email", encryptions[5].encrypted);

            request.formData.AddField("ivLogin_type", encryptions[0].iv);
            request.formData.AddField("ivPlatform_id", encryptions[1].iv);
            request.formData.AddField("ivSosmed_id", encryptions[2].iv);
            request.formData.AddField("ivSosmed_name", encryptions[3].iv);
            request.formData.AddField("ivUrl_avatar", encryptions[4].iv);
            request.formData.AddField("ivEmail", encryptions[5].iv);
        }
        else
        {
            request.formData.AddField("login_type", StaticData.loginType.ToString());
            request.formData.AddField("platform_id", 2);
            request.formData.AddField("sosmed_id", string.Empty);
            request.formData.AddField("sosmed_name", string.Empty);
            request.formData.AddField("url_avatar", string.Empty);
            request.formData.AddField("email", string.Empty);
        }

        // LoginCallback handles both outcomes and casts the result to the LoginAPIResponse built
        // by LoginResponseParser.
        request.callback = LoginCallback;
        request.parser = LoginResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Submits the SMS code together with the number in phoneNumber. The code must be non-empty and
    /// longer than three characters: 1234 is sent, while 123 only shows the login_verif_btn_ok
    /// message.
    /// </summary>
    public void PopVerifBtnOK()
    {
        if (!string.IsNullOrEmpty(verificationCode.text) && verificationCode.text.Length > 3)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            APIRequest request = new APIRequest();

            request.apiName = "axhCodeVerify.php";

            List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
            if (NetworkConfig.IsUsingEncryption)
            {
                // encryptions[0] is the code and encryptions[1] the number, the order the fields
                // below index into.
                encryptions.Add(SecurityEncryptionUtility.Encrypt(verificationCode.text.ToString()));
                encryptions.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));

                request.formData.AddField("codeVerify", encryptions[0].encrypted);
                request.formData.AddField("mobileNo", encryptions[1].encrypted);

                request.formData.AddField("ivCodeVerify", encryptions[0].iv);
                request.formData.AddField("ivMobileNo", encryptions[1].iv);
            }
            else
            {
                request.formData.AddField("codeVerify", verificationCode.text);
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            // PhoneSMSVerificationCallback completes the registration when the code is accepted.
            request.callback = PhoneSMSVerificationCallback;
            request.parser = PhoneSMSVerificationResponseParser;

            encryptions.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_verif_btn_ok",
                                                                 "btn_ok");
        }
    }

    /// <summary>
    /// Closes the verification panel through the shared reset. A running cooldown keeps counting.
    /// </summary>
    public void PopVerifBtnClose()
    {
        DefaultPopupCondition();
    }

    /// <summary>
    /// Requests a new SMS code through the same endpoint as Btn_OKPhone, then blocks further
    /// resends for a while. The resend notice appears right after the coroutine starts, before the
    /// server replies, and RegisterPhoneCallback shows its own message when the reply arrives.
    /// </summary>
    public void PopVerifBtnResend()
    {
        // While a cooldown runs the button does nothing. cooldown is 0 only initially and after a
        // countdown ends.
        if (cooldown == 0)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            APIRequest request = new APIRequest();

            request.apiName = "axhRegisterSMS.php";

            List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));
                request.formData.AddField("mobileNo", encryptions[0].encrypted);
                request.formData.AddField("ivMobileNo", encryptions[0].iv);
            }
            else
            {
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            // The same callback as the first SMS request, so a status 1 reply shows the
            // verification panel again and overwrites apiSession in memory.
            request.callback = RegisterPhoneCallback;
            request.parser = RegisterPhoneResponseParser;

            encryptions.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "createchar_verif_resend",
                                                                 "btn_ok");

            // Starting at 21 with the first tick after 0.1 s, the label shows 20 straight away and
            // reaches 0 after twenty ticks, about 19.1 s later, one per second.
            cooldown = 21;
            verifResendCover.SetActive(true);
            // The method is found by its name string, so renaming CooldownResend stops the timer
            // without any compile error.
            InvokeRepeating("CooldownResend", 0.1f, 1f);
        }
    }

    /// <summary>
    /// One tick of the resend timer. It decrements and shows the count. At zero it hides the cover
    /// and calls CancelInvoke with no arguments, which cancels every Invoke pending on this
    /// component, not only this timer.
    /// </summary>
    void CooldownResend()
    {
        cooldown--;
        verifResendText.text = cooldown.ToString();

        if (cooldown == 0)
        {
            verifResendCover.SetActive(false);
            CancelInvoke();
        }
    }

    /// <summary>
    /// Asks whether to replace an existing Google link. Yes runs BtnStatusY, which sends the write
    /// request; No runs BtnStatusN, which only closes popups.
    /// </summary>
    public void ShowGoogleLinkPopup()
    {
        GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "login_ask_replace_g+", BtnStatusY, BtnStatusN, "poker_btn_yes", "poker_confirm_btn_no");
    }

    /// <summary>
    /// Reads the Google id directly from GooglePlayManager's current player, so a signed-in player
    /// must exist here. The id is stored in StaticData before the request is built, and
    /// LinkGoogleWriteCallback handles the reply.
    /// </summary>
    void BtnStatusY()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        StaticData.googleId = GooglePlayManager.Instance.player.playerId;

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkGoogleWrite.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.googleId.ToString()));
            // The action field is the fixed value 1 on this path, encrypted as text or sent as a
            // number.
            encryptions.Add(SecurityEncryptionUtility.Encrypt("1"));

            request.formData.AddField("googleId", encryptions[0].encrypted);
            request.formData.AddField("action", encryptions[1].encrypted);

            request.formData.AddField("ivGoogleId", encryptions[0].iv);
            request.formData.AddField("ivAction", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("googleId", StaticData.googleId);
            request.formData.AddField("action", 1);
        }

        request.callback = LinkGoogleWriteCallback;
        request.parser = LinkGoogleWriteResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// No on the Google replace prompt. It closes all global popups and sends nothing.
    /// </summary>
    void BtnStatusN()
    {
        GlobalSystem.instance.CloseAllPopup();
    }

    /// <summary>
    /// Facebook version of the replace prompt. Yes runs BtnStatusFacebookYes, No closes popups.
    /// </summary>
    public void ShowFacebookLinkPopup()
    {
        GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty,
                                                           "login_ask_replace_fb", BtnStatusFacebookYes, BtnStatusFacebookNo, "poker_btn_yes", "poker_confirm_btn_no");
    }

    /// <summary>
    /// Sends the Facebook id from the SDK's current access token with action 1 to the write
    /// endpoint. An earlier Facebook login has to have left a token, because its UserId is read
    /// directly.
    /// </summary>
    void BtnStatusFacebookYes()
    {
        AccessToken accessToken = AccessToken.CurrentAccessToken;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkFacebookWrite.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(accessToken.UserId.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt("1"));

            request.formData.AddField("facebookId", encryptions[0].encrypted);
            request.formData.AddField("action", encryptions[1].encrypted);

            request.formData.AddField("ivFacebookId", encryptions[0].iv);
            request.formData.AddField("ivAction", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("facebookId", accessToken.UserId);
            request.formData.AddField("action", 1);
        }

        request.callback = LinkFacebookWriteCallback;
        request.parser = LinkFacebookWriteResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// No on the Facebook replace prompt. It closes all global popups and sends nothing.
    /// </summary>
    void BtnStatusFacebookNo()
    {
        GlobalSystem.instance.CloseAllPopup();
    }

    /// <summary>
    /// Email replace prompt. Unlike the Google and Facebook prompts, both answers send a request:
    /// Yes sends action 1 and No sends action 2. LinkEmailWriteCallback handles both replies.
    /// </summary>
    public void ShowEmailLinkPopup()
    {
        GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "login_ask_replace_mail", BtnStatusYes, BtnStatusNo, "poker_btn_yes", "poker_confirm_btn_no");
    }

    /// <summary>
    /// Sends the email and password still held in mobileNoLogin and verifCodeLogin from the link
    /// popup, together with action 1.
    /// </summary>
    void BtnStatusYes()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkEmailWrite.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt("1"));

            request.formData.AddField("email", encryptions[0].encrypted);
            request.formData.AddField("userEmailPass", encryptions[1].encrypted);
            request.formData.AddField("action", encryptions[2].encrypted);

            request.formData.AddField("ivEmail", encryptions[0].iv);
            request.formData.AddField("ivUserEmailPass", encryptions[1].iv);
            request.formData.AddField("ivAction", encryptions[2].iv);
        }
        else
        {
            request.formData.AddField("email", mobileNoLogin);
            request.formData.AddField("userEmailPass", verifCodeLogin);
            request.formData.AddField("action", 1);
        }

        request.callback = LinkEmailWriteCallback;
        request.parser = LinkEmailWriteResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Identical to BtnStatusYes except that action is 2. The reply goes through the same callback,
    /// so both answers end in the same success handling.
    /// </summary>
    void BtnStatusNo()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkEmailWrite.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt("2"));

            request.formData.AddField("email", encryptions[0].encrypted);
            request.formData.AddField("userEmailPass", encryptions[1].encrypted);
            request.formData.AddField("action", encryptions[2].encrypted);

            request.formData.AddField("ivEmail", encryptions[0].iv);
            request.formData.AddField("ivUserEmailPass", encryptions[1].iv);
            request.formData.AddField("ivAction", encryptions[2].iv);
        }
        else
        {
            request.formData.AddField("email", mobileNoLogin);
            request.formData.AddField("userEmailPass", verifCodeLogin);
            request.formData.AddField("action", 2);
        }


        request.callback = LinkEmailWriteCallback;
        request.parser = LinkEmailWriteResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Sets the login type before the SDK dialog opens. The Facebook callbacks set it back to guest
    /// on failure.
    /// </summary>
    public void Btn_Facebook()
    {
        StaticData.loginType = EnumData.LoginType.facebook;

        FBLoginSDK();
    }

    /// <summary>
    /// Same as Btn_Facebook but starts the link flow, which ends at the link endpoint instead of
    /// login.
    /// </summary>
    public void Btn_FacebookLink()
    {
        StaticData.loginType = EnumData.LoginType.facebook;

        FBLinkSDK();
    }

    /// <summary>
    /// Sets the Google type and starts sign-in through GoogleLoginSDK. AuthGoogleLogin takes it
    /// from there.
    /// </summary>
    public void Btn_Google_Plus()
    {
        StaticData.loginType = EnumData.LoginType.google_plus;

        GoogleLoginSDK();
    }

    /// <summary>
    /// Sets the Google type and starts the link flow, which reaches AuthGoogleLink when the Social
    /// API authenticates.
    /// </summary>
    public void Btn_GoogleLink()
    {
        StaticData.loginType = EnumData.LoginType.google_plus;

        GoogleLinkSDK();
    }

    /// <summary>
    /// Sets the phone type and opens the phone login popup. The actual login happens in
    /// ValidatePhoneLogin.
    /// </summary>
    public void Btn_LoginPhoneNumber()
    {
        StaticData.loginType = EnumData.LoginType.phone;

        CreatePopupLoginPhone();
    }

    /// <summary>
    /// Sets the email type and opens the registration popup, from which the player can switch to
    /// the login popup.
    /// </summary>
    public void Btn_Ixmezo()
    {
        StaticData.loginType = EnumData.LoginType.ixmezo;

        CreatePopupRegister();
    }

    /// <summary>
    /// Sets the email type and opens the popup that links an email to the current account.
    /// </summary>
    public void Btn_IxmezoLink()
    {
        StaticData.loginType = EnumData.LoginType.ixmezo;

        CreatePopupLinkEmail();
    }

    /// <summary>
    /// Shows the guest warning panel over the overlay instead of logging in. Btn_OK performs the
    /// guest login and Btn_Cancel closes the panel.
    /// </summary>
    public void Btn_Guest()
    {
        DefaultPopupCondition();
        overlay.SetActive(true);
        popupGuestWarning.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Returns to the previous scene as a guest without contacting the server.
    /// </summary>
    public void Btn_BackAsGuest()
    {
        StaticData.loginType = EnumData.LoginType.guest;
        SceneUtility.BackToPreviousScene();
    }

    /// <summary>
    /// Opens the support page in the system browser.
    /// </summary>
    public void Btn_EULA()
    {
        Application.OpenURL("http://www.gamestudio.example/poker/support/");
    }

    /// <summary>
    /// Starts SMS registration for phoneNumber. Text longer than five characters is sent. Empty
    /// text shows login_fill_phone_number, and one to five characters show login_fail_phone: 12345
    /// is rejected while 123456 is sent.
    /// </summary>
    public void Btn_OKPhone()
    {
        if (!string.IsNullOrEmpty(phoneNumber.text) && phoneNumber.text.Length > 5)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            APIRequest request = new APIRequest();

            request.apiName = "axhRegisterSMS.php";

            List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));

                request.formData.AddField("mobileNo", encryptions[0].encrypted);
                request.formData.AddField("ivMobileNo", encryptions[0].iv);
            }
            else
            {
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            // RegisterPhoneCallback opens the verification panel when the server accepts the
            // number.
            request.callback = RegisterPhoneCallback;
            request.parser = RegisterPhoneResponseParser;

            encryptions.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        }
        else if (string.IsNullOrEmpty(phoneNumber.text))
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fill_phone_number", "btn_ok");
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fail_phone", "btn_ok");
        }
    }

    #endregion

    #region Login Guest

    /// <summary>
    /// Completes guest login. An error shows the error message as the text key. A reply with userId
    /// 0 counts as failure. Otherwise the session and profile are stored, the socket session
    /// registered, the event tracked, and the Create Character scene loaded with
    /// Application.LoadLevel rather than SceneUtility.
    /// </summary>
    public void LoginCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        // The spinner is already off at this point, so the error popup is the only visible result.
        if (response.isError)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");
        }
        else
        {
            LoginAPIResponse res = (LoginAPIResponse)response;
            // A zero user id counts as a failed login even without an error flag. The fail_login
            // message is shown and nothing is stored.
            if (res.userId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            // Kept in memory and persisted, so a later Start finds it and runs the session check
            // instead of the first-timer path.
            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.userId;
            StaticData.userName = res.inGameName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.avatarUrl;
            StaticData.playerBadge = res.badgeUrl;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;

            // Must follow the playerId and apiSession assignments, because RegisterSession reads
            // both from StaticData.
            RegisterSession();

            #region Analytics && API Tracker

            GlobalSystem.instance.TrackAPI("Button", "OnClick", "Guest", -1);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "login_guest";
            parameters["fb_description"] = "Login as Guest was successful!";
            parameters["fb_success"] = "1";
            GlobalSystem.instance.TrackEventsViaFacebook("Login as Guest", null, parameters);

            // AppsFlyer events are sent only on mobile, while the API and Facebook tracking calls
            // above run on every platform.
            if (Application.isMobilePlatform)
            {
                var advertParams = new Dictionary<string, string>();
                advertParams.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_register_guest", advertParams);
            }

            #endregion

            Application.LoadLevel("Create Character");
        }
    }

    /// <summary>
    /// Parses the guest reply: ids and name from the top level, title data from titleData,
    /// currencies from playerCoin. Absent titleData or playerCoin keys make the dictionary indexer
    /// throw. An empty titleData list leaves the badge and title fields unset.
    /// </summary>
    public APIResponse LoginResponseParser(string jsonText)
    {
        Debug.Log("Login response received");

        LoginAPIResponse res = new LoginAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.inGameName = APIUtility.GetString(data, "playerName");
        res.userId = APIUtility.GetInt(data, "playerId");
        res.avatarUrl = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        // Each entry overwrites the same fields, so only the last title entry is kept; with two
        // entries, the second supplies badge, title and achievement. The other parsers below treat
        // titleData and userLinkData the same way.
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.badgeUrl = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        return res;
    }

    /// <summary>
    /// Emits a register event over the socket with the session id and player id as strings. The
    /// login, registration and session-check callbacks call it after filling StaticData, so it
    /// reports the newly stored values.
    /// </summary>
    private void RegisterSession()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData["sessionId"] = StaticData.apiSession;
        postData["playerId"] = StaticData.playerId.ToString();

        SocketManager.instance.EmitEvent("register", new JSONObject(postData));
    }

    #endregion

    #region Login/Register SMS

    /// <summary>
    /// Handles the reply to the SMS request from Btn_OKPhone and from resend. Status 1 keeps the
    /// returned session in memory only, without persisting it, and opens the verification panel
    /// over the overlay. Any other status shows the server's message.
    /// </summary>
    public void RegisterPhoneCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");
        }
        else
        {
            RegisterPhoneAPIResponse res = (RegisterPhoneAPIResponse)response;
            if (res.status == 1)
            {
                StaticData.apiSession = res.sessionId;
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_regis_phone", "btn_ok");
                overlay.SetActive(true);
                popupVerification.SetActive(true);
                // popupState is set on, so Escape first closes global popups and then, with state
                // off, hides this panel.
                StaticData.popupState = EnumData.PopupState.on;
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     res.message,
                                                                     "btn_ok");
            }
        }
    }

    /// <summary>
    /// Reads status, message and sessionId. The other fields are left for the verification step.
    /// </summary>
    public APIResponse RegisterPhoneResponseParser(string jsonText)
    {
        Debug.Log("Register phone response received");

        RegisterPhoneAPIResponse res = new RegisterPhoneAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");

        return res;
    }

    /// <summary>
    /// Completes registration by SMS code. An error resets loginType to guest. Status 1 with a
    /// non-zero playerId stores the full profile, including linked email, mobile, Facebook and
    /// Google ids, registers the socket session, tracks the registration and goes to character
    /// creation. Other statuses show the server's message.
    /// </summary>
    public void PhoneSMSVerificationCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            PhoneSMSVerificationAPIResponse res = (PhoneSMSVerificationAPIResponse)response;
            if (res.status == 1)
            {
                if (res.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "fail_login",
                        "btn_ok");
                    return;
                }

                // loginType becomes phone only after the id check passes, so a rejected reply
                // leaves whatever type was set before.
                StaticData.loginType = EnumData.LoginType.phone;

                StaticData.apiSession = res.sessionId;
                DataUtility.SaveSessionID(res.sessionId);

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.avatarUrl;
                StaticData.playerBadge = res.badgeUrl;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                RegisterSession();

                #region Analytics && API Tracker

                GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Phone Number Register", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "register_phone";
                parameters["fb_description"] = "Registered with Phone Number";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("User Register(s)",
                                                             null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_phone", advertParams);
                }

                #endregion

                // A successful SMS verification always leads to character creation, never straight
                // to the lobby.
                GoToCreateCharacter();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    string.Empty,
                    res.message,
                    "btn_ok");
            }
        }
    }

    /// <summary>
    /// Same layout as LoginResponseParser plus status, message and userLinkData. Link entries
    /// overwrite each other, so the last one supplies memberEmail, memberMobile and the social ids.
    /// The userLinkData key has to be present even when empty.
    /// </summary>
    public APIResponse PhoneSMSVerificationResponseParser(string jsonText)
    {
        PhoneSMSVerificationAPIResponse res = new PhoneSMSVerificationAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.avatarUrl = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.badgeUrl = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    /// <summary>
    /// Destroys the phone popup first, so every outcome returns to the bare login screen. Status 1
    /// with a player id stores the profile. isNewPlayer 1 goes to character creation; otherwise
    /// mobile devices call RegisterDeviceToGCM before the lobby loads.
    /// </summary>
    public void PhoneLoginCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        DestroyPopupGameObj();

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            // On error the type falls back to guest and the stored mobile number is cleared.
            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.playerMobile = string.Empty;
        }
        else
        {
            PhoneLoginAPIResponse res = (PhoneLoginAPIResponse)response;
            if (res.status == 1)
            {
                if (res.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "fail_login",
                        "btn_ok");
                    return;
                }

                StaticData.loginType = EnumData.LoginType.phone;

                StaticData.apiSession = res.sessionId;
                DataUtility.SaveSessionID(res.sessionId);

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.playerAvatar;
                StaticData.playerBadge = res.playerBadge;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                RegisterSession();

                // Only the value 1 counts as new. Any other value, including an absent one parsed
                // as 0, goes to the lobby.
                if (res.isNewPlayer == 1)
                {
                    GoToCreateCharacter();
                }
                else
                {
                    if (Application.isMobilePlatform)
                    {
                        GlobalSystem.instance.RegisterDeviceToGCM();
                    }
                    GoToLobby();
                }
            }
            else
            {
                // A non-1 status shows the fixed login_phone_pwd_fail key instead of the server's
                // message.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    string.Empty,
                    "login_phone_pwd_fail",
                    "btn_ok");
            }
        }
    }

    /// <summary>
    /// Same as the SMS verification parser, with two differences: avatar and badge go to
    /// playerAvatar and playerBadge, and isNewPlayer is read last from the top level.
    /// </summary>
    public APIResponse PhoneLoginResponseParser(string jsonText)
    {
        Debug.Log("Phone Login response received");

        PhoneLoginAPIResponse res = new PhoneLoginAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        res.isNewPlayer = APIUtility.GetInt(data, "isNewPlayer");

        return res;
    }

    /// <summary>
    /// Resets this class's panels before showing anything. Both status branches show the server's
    /// message, so the outcome is told only through the server's text. The forgot-password popup
    /// itself stays as tempPopup.
    /// </summary>
    public void ForgotPasswordCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        DefaultPopupCondition();

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");
        }
        else
        {
            ForgotPasswordAPIResponse res = (ForgotPasswordAPIResponse)response;
            if (res.status == 1)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     res.message,
                                                                     "btn_ok");
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     res.message,
                                                                     "btn_ok");
            }
        }
    }

    /// <summary>
    /// Reads only status and message from the reply.
    /// </summary>
    public APIResponse ForgotPasswordResponseParser(string jsonText)
    {
        ForgotPasswordAPIResponse res = new ForgotPasswordAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");

        return res;
    }

    #endregion

    #region Login/Register Email

    /// <summary>
    /// Submit action of the registration popup. It sends mobileNoLogin as the email and
    /// verifCodeLogin as the password, and RegisterEmailCallback handles the reply.
    /// </summary>
    public void RegisterEmail()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhRegisterEmail.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));

            request.formData.AddField("email", encryptions[0].encrypted);
            request.formData.AddField("userEmailPass", encryptions[1].encrypted);

            request.formData.AddField("ivEmail", encryptions[0].iv);
            request.formData.AddField("ivUserEmailPass", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("email", mobileNoLogin);
            request.formData.AddField("userEmailPass", verifCodeLogin);
        }

        request.callback = RegisterEmailCallback;
        request.parser = RegisterEmailResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// On status 1 with a player id, stores the profile and session, registers the socket session
    /// and shows login_email_succ, whose confirmation goes to character creation. popupState is set
    /// on after tracking, so Escape treats that message as an open popup.
    /// </summary>
    public void RegisterEmailCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            // A failed request resets the type to guest. Unlike email login, the stored email is
            // left as it was.
            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            RegisterEmailAPIResponse res = (RegisterEmailAPIResponse)response;
            if (res.status == 1)
            {
                if (res.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "fail_login",
                        "btn_ok");
                    return;
                }

                StaticData.loginType = EnumData.LoginType.ixmezo;

                StaticData.apiSession = res.sessionId;
                DataUtility.SaveSessionID(res.sessionId);

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.avatarUrl;
                StaticData.playerBadge = res.badgeUrl;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                RegisterSession();

                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_email_succ",
                                                                     string.Empty,
                                                                     GoToCreateCharacter);

                #region Analytics && API Tracker

                GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Email Register", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "register_email";
                parameters["fb_description"] = "Email successfully registered!";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("Register via Email", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_email", advertParams);
                }
                #endregion

                StaticData.popupState = EnumData.PopupState.on;
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     res.message,
                                                                     "btn_ok");
            }
        }
    }

    /// <summary>
    /// Only status 1 reads profile, title, currency and link data. Any other status reads just the
    /// message, so those fields keep their defaults and the callback shows that message.
    /// </summary>
    public APIResponse RegisterEmailResponseParser(string jsonText)
    {
        RegisterEmailAPIResponse res = new RegisterEmailAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");

        if (res.status == 1)
        {
            res.message = APIUtility.GetString(data, "message");
            res.sessionId = APIUtility.GetString(data, "sessionId");
            res.playerId = APIUtility.GetInt(data, "playerId");
            res.playerName = APIUtility.GetString(data, "playerName");
            res.avatarUrl = APIUtility.GetString(data, "playerAvatar");

            List<object> levelData = (data["titleData"] as List<object>);
            for (int i = 0; i < levelData.Count; i++)
            {
                var tempData = levelData[i] as Dictionary<string, object>;
                res.badgeUrl = APIUtility.GetString(tempData, "titlePath");
                res.titleName = APIUtility.GetString(tempData, "titleName");
                res.titleId = APIUtility.GetInt(tempData, "titleId");
                res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
            }

            List<object> items = (data["playerCoin"] as List<object>);
            res.listCurrency = GlobalUtility.ParseCurrencyData(items);

            List<object> userLinkDatas = (data["userLinkData"] as List<object>);
            for (int i = 0, count = userLinkDatas.Count; i < count; i++)
            {
                var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

                res.memberId = APIUtility.GetInt(userLinkData, "memberId");
                res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
                res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
                res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
                res.googleId = APIUtility.GetString(userLinkData, "googleId");
            }
        }
        else
        {
            res.message = APIUtility.GetString(data, "message");
        }

        return res;
    }

    /// <summary>
    /// Submit action of the email login popup. It sends the same two fields as RegisterEmail to the
    /// login endpoint.
    /// </summary>
    public void LoginEmail()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLoginEmail.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));

            request.formData.AddField("email", encryptions[0].encrypted);
            request.formData.AddField("userEmailPass", encryptions[1].encrypted);

            request.formData.AddField("ivEmail", encryptions[0].iv);
            request.formData.AddField("ivUserEmailPass", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("email", mobileNoLogin);
            request.formData.AddField("userEmailPass", verifCodeLogin);
        }

        request.callback = LoginEmailCallback;
        request.parser = LoginEmailResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Both an error and a non-1 status show the same wrong-password key, and the error path also
    /// clears the stored email. Success goes straight to the lobby, without the isNewPlayer check
    /// that phone and social logins make.
    /// </summary>
    public void LoginEmailCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_mail_pwd_wrong",
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.userMail = string.Empty;
        }
        else
        {
            LoginEmailAPIResponse res = (LoginEmailAPIResponse)response;
            if (res.status == 1)
            {
                if (res.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "fail_login",
                        "btn_ok");
                    return;
                }

                StaticData.loginType = EnumData.LoginType.ixmezo;

                StaticData.apiSession = res.sessionId;
                DataUtility.SaveSessionID(res.sessionId);

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.playerAvatar;
                StaticData.playerBadge = res.playerBadge;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                RegisterSession();

                GoToLobby();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_mail_pwd_wrong",
                                                                     "btn_ok");
            }
        }
    }

    /// <summary>
    /// Same field layout as the phone login parser but without isNewPlayer.
    /// </summary>
    public APIResponse LoginEmailResponseParser(string jsonText)
    {
        LoginEmailAPIResponse res = new LoginEmailAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    /// <summary>
    /// Submit action of the link popup. It asks the server to attach the typed email and password
    /// to the current account.
    /// </summary>
    public void LinkEmail()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkEmail.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));

            request.formData.AddField("email", encryptions[0].encrypted);
            request.formData.AddField("userEmailPass", encryptions[1].encrypted);

            request.formData.AddField("ivEmail", encryptions[0].iv);
            request.formData.AddField("ivUserEmailPass", encryptions[1].iv);
        }
        else
        {
            request.formData.AddField("email", mobileNoLogin);
            request.formData.AddField("userEmailPass", verifCodeLogin);
        }

        request.callback = LinkEmailCallback;
        request.parser = LinkEmailResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Status 1 with a player id copies the profile and shows the server's message, whose
    /// confirmation goes to the lobby. Any other status, for example 2, opens the email replace
    /// prompt, whose answers go through the write endpoint. An error resets type and stored email.
    /// </summary>
    public void LinkEmailCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.userMail = string.Empty;
        }
        else
        {
            LinkEmailAPIResponse res = (LinkEmailAPIResponse)response;
            if (res.status == 1)
            {
                if (res.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "fail_login",
                        "btn_ok");
                    return;
                }

                StaticData.loginType = EnumData.LoginType.ixmezo;

                StaticData.apiSession = res.sessionId;
                DataUtility.SaveSessionID(res.sessionId);

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.playerAvatar;
                StaticData.playerBadge = res.playerBadge;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementid;
                StaticData.playerId = res.memberId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     res.message,
                                                                     string.Empty,
                                                                     GoToLobby);

                #region Analytics && API Tracker
                GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Email Bind", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "bind_email_new";
                parameters["fb_description"] = "Link to Email was successful!";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_bind_email", advertParams);
                }
                #endregion
            }
            else
            {
                ShowEmailLinkPopup();
            }
        }
    }

    /// <summary>
    /// Profile, title and currency are read only for status 1 or 2. userLinkData is read for every
    /// status, so that key has to be present even in a failure reply.
    /// </summary>
    public APIResponse LinkEmailResponseParser(string jsonText)
    {
        LinkEmailAPIResponse res = new LinkEmailAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");

        if (res.status == 1 || res.status == 2)
        {
            res.sessionId = APIUtility.GetString(data, "sessionId");
            res.playerId = APIUtility.GetInt(data, "playerId");
            res.playerName = APIUtility.GetString(data, "playerName");
            res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

            List<object> levelData = (data["titleData"] as List<object>);
            for (int i = 0; i < levelData.Count; i++)
            {
                var tempData = levelData[i] as Dictionary<string, object>;
                res.playerBadge = APIUtility.GetString(tempData, "titlePath");
                res.titleName = APIUtility.GetString(tempData, "titleName");
                res.titleId = APIUtility.GetInt(tempData, "titleId");
                res.achievementid = APIUtility.GetInt(tempData, "achievement_id");
            }

            List<object> items = (data["playerCoin"] as List<object>);
            res.listCurrency = GlobalUtility.ParseCurrencyData(items);
        }

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);

        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    /// <summary>
    /// Handles both answers of the email replace prompt. No status is checked: any reply without an
    /// error and with a non-zero playerId is stored as an email login. The session is then
    /// registered and login_mail_link_succ shown with the lobby as its action.
    /// </summary>
    public void LinkEmailWriteCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.userMail = string.Empty;
        }
        else
        {
            LinkEmailAPIResponse res = (LinkEmailAPIResponse)response;

            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            StaticData.loginType = EnumData.LoginType.ixmezo;

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.playerId;
            StaticData.userName = res.playerName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.playerAvatar;
            StaticData.playerBadge = res.playerBadge;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementid;
            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            #region Analytics && API Tracker
            GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Email Bind", -1);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "bind_email_overwrite";
            parameters["fb_description"] = "ID binding was successful!";
            parameters["fb_success"] = "1";
            GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

            if (Application.isMobilePlatform)
            {
                var advertParams = new Dictionary<string, string>();
                advertParams.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_bind_email_replace", advertParams);
            }
            #endregion

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_mail_link_succ",
                                                                 string.Empty,
                                                                 GoToLobby);
        }
    }

    /// <summary>
    /// Logs and changes to the Lobby scene through SceneUtility. It serves as the action of several
    /// success messages.
    /// </summary>
    void GoToLobby()
    {
        Debug.Log("back to lobby");
        SceneUtility.ChangeScene("Lobby");
    }

    /// <summary>
    /// Clears the flag that makes Update ignore Escape, then changes to character creation through
    /// SceneUtility.
    /// </summary>
    void GoToCreateCharacter()
    {
        isCreateCharWarning = false;
        SceneUtility.ChangeScene("Create Character");
    }

    /// <summary>
    /// Reads every field whatever the status, unlike LinkEmailResponseParser, because
    /// LinkEmailWriteCallback uses them unconditionally.
    /// </summary>
    public APIResponse LinkEmailWriteResponseParser(string jsonText)
    {
        LinkEmailAPIResponse res = new LinkEmailAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementid = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    #endregion

    #region Get Check Session

    /// <summary>
    /// Validates the stored session at startup. An error clears the session in memory and storage,
    /// so the next start takes the first-timer path. A reply with playerId 0 keeps the session but
    /// shows fail_login. Otherwise the profile is stored and the player is routed to the lobby,
    /// character creation or a Google re-sign-in.
    /// </summary>
    public void CheckSessionCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            StaticData.apiSession = string.Empty;
            DataUtility.RemoveSessionID();
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");
        }
        else
        {
            CheckSessionAPIResponse res = (CheckSessionAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            // apiSession is not reassigned here; the stored id that started this check stays in
            // use and RegisterSession sends it.
            StaticData.listStaticCurrency = res.listCurrency;

            StaticData.playerId = res.playerId;
            StaticData.userName = res.nickName;
            StaticData.playerAvatar = res.avatarUrl;
            StaticData.playerBadge = res.badgeUrl;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;
            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            // The login type is derived from which link ids came back, checked in the order
            // Facebook, Google, email, phone, with guest as the fallback. A player with both
            // facebookId and userMail set is treated as a Facebook login.
            StaticData.loginType = EnumData.LoginType.guest;
            if (!string.IsNullOrEmpty(StaticData.facebookId))
            {
                StaticData.loginType = EnumData.LoginType.facebook;
            }
            else if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                StaticData.loginType = EnumData.LoginType.google_plus;
            }
            else if (!string.IsNullOrEmpty(StaticData.userMail))
            {
                StaticData.loginType = EnumData.LoginType.ixmezo;
            }
            else if (!string.IsNullOrEmpty(StaticData.playerMobile))
            {
                StaticData.loginType = EnumData.LoginType.phone;
            }

            // A finished character also needs a nickname longer than three characters. With
            // nickname Ace, three characters, the player counts as unfinished. Google players
            // re-authenticate on either route; the others go to the lobby or the warning.
            if (res.hasCreatedCharacter && res.nickName.Length > 3)
            {
                if (StaticData.loginType == EnumData.LoginType.google_plus)
                {
                    ReGoogleLoginSDK();
                }
                else
                {
                    GoToLobby();
                }
            }
            else
            {
                if (StaticData.loginType == EnumData.LoginType.google_plus)
                {
                    ReGoogleLoginSDKAlt();
                }
                else
                {
                    // Set before the popup opens so Escape cannot dismiss it. The popup's only
                    // action is GoToCreateCharacter, which clears the flag.
                    isCreateCharWarning = true;
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                        "global_title_whoops",
                        "login_create_warning",
                        string.Empty,
                        GoToCreateCharacter);
                }
            }
        }
    }

    /// <summary>
    /// The session reply uses its own keys: nickName, avatar, avatarCreated and chips instead of
    /// playerName, playerAvatar and playerCoin. The whole raw reply is written to the log.
    /// </summary>
    public APIResponse CheckSessionResponseParser(string jsonText)
    {
        Debug.Log("Auth " + jsonText);

        CheckSessionAPIResponse res = new CheckSessionAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.playerId = APIUtility.GetInt(data, "playerId");
        res.nickName = APIUtility.GetString(data, "nickName");
        res.avatarUrl = APIUtility.GetString(data, "avatar");
        res.hasCreatedCharacter = APIUtility.GetBool(data, "avatarCreated");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.badgeUrl = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["chips"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    #endregion

    #region Login/Link Google+

    /// <summary>
    /// Restarts the Google Play connection, disconnecting first when already connected, so a fresh
    /// sign-in takes place. The spinner stays on until a result handler hides it.
    /// </summary>
    void ReGoogleLoginSDK()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        if (UM_GameServiceManager.Instance.IsConnected)
        {
            GlobalSystem.instance.GooglePlayDisconnect();
            GlobalSystem.instance.GooglePlayConnect();
        }
        else
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
    }

    /// <summary>
    /// Result handler for the re-sign-in of a returning Google player. Success with a non-empty
    /// player id goes to the lobby. An empty id or a failure shows a message whose action retries
    /// ReGoogleLoginSDK.
    /// </summary>
    void ReAuthGoogleLogin(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            // The id is refreshed from the signed-in player, replacing the one the session reply
            // supplied.
            StaticData.googleId = GooglePlayManager.Instance.player.playerId;

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                GoToLobby();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_google_login_failed",
                                                                     string.Empty,
                                                                     ReGoogleLoginSDK);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_google_auth_failed",
                                                                 string.Empty,
                                                                 ReGoogleLoginSDK);
        }
    }

    /// <summary>
    /// Connects to Google Play in either connection state without disconnecting first. It is used
    /// after a session check that found no finished character.
    /// </summary>
    void ReGoogleLoginSDKAlt()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        if (UM_GameServiceManager.Instance.IsConnected)
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
        else
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
    }

    /// <summary>
    /// Success with an id shows the create-character warning, whose action goes to character
    /// creation. An empty id or a failure retries through ReGoogleLoginSDKAlt.
    /// </summary>
    void ReAuthGoogleLoginAlt(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            StaticData.googleId = GooglePlayManager.Instance.player.playerId;

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_warning",
                    "login_create_warning",
                    string.Empty,
                    GoToCreateCharacter);
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_google_login_failed",
                                                                     string.Empty,
                                                                     ReGoogleLoginSDKAlt);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_google_auth_failed",
                                                                 string.Empty,
                                                                 ReGoogleLoginSDKAlt);
        }
    }

    /// <summary>
    /// Starts Google Play sign-in for the Google button, calling GooglePlayConnect whether or not
    /// the service reports a connection.
    /// </summary>
    void GoogleLoginSDK()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        if (UM_GameServiceManager.Instance.IsConnected)
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
        else
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
    }

    /// <summary>
    /// Receives the Google sign-in result. A missing player leaves googleId empty, which routes to
    /// the failure message before any player field is read. Empty name, account or icon are sent as
    /// empty strings rather than null, which also keeps the ToString calls below from failing on
    /// null.
    /// </summary>
    public void AuthGoogleLogin(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            GooglePlayerTemplate googlePlusPlayer = GooglePlayManager.Instance.player;
            if (googlePlusPlayer == null)
            {
                StaticData.googleId = string.Empty;
            }
            else
            {
                StaticData.googleId = GooglePlayManager.Instance.player.playerId;
            }

            // The spinner goes on for the request. The failure branches below turn it off again
            // after queuing their message.
            GlobalSystem.instance.ShowLoadingRotation(true);

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                if (string.IsNullOrEmpty(googlePlusPlayer.name))
                {
                    userSocialData.userName = string.Empty;
                }
                else
                {
                    userSocialData.userName = googlePlusPlayer.name;
                }

                if (string.IsNullOrEmpty(GooglePlayManager.Instance.currentAccount))
                {
                    userSocialData.email = string.Empty;
                }
                else
                {
                    userSocialData.email = GooglePlayManager.Instance.currentAccount;
                }

                if (string.IsNullOrEmpty(googlePlusPlayer.iconImageUrl))
                {
                    userSocialData.profileUrl = string.Empty;
                }
                else
                {
                    userSocialData.profileUrl = googlePlusPlayer.iconImageUrl;
                }

                APIRequest request = new APIRequest();

                // Login endpoint. The link flow sends the same four fields to axhLinkGoogle.php
                // instead.
                request.apiName = "axhLoginGoogle.php";

                List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
                if (NetworkConfig.IsUsingEncryption)
                {
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.googleId.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));

                    request.formData.AddField("googleId", encryptions[0].encrypted);
                    request.formData.AddField("userName", encryptions[1].encrypted);
                    request.formData.AddField("userEmail", encryptions[2].encrypted);
                    request.formData.AddField("userProfile", encryptions[3].encrypted);

                    request.formData.AddField("ivGoogleId", encryptions[0].iv);
                    request.formData.AddField("ivUserName", encryptions[1].iv);
                    request.formData.AddField("ivUserEmail", encryptions[2].iv);
                    request.formData.AddField("ivUserProfile", encryptions[3].iv);
                }
                else
                {
                    request.formData.AddField("googleId", StaticData.googleId);
                    request.formData.AddField("userName", userSocialData.userName);
                    request.formData.AddField("userEmail", userSocialData.email);
                    request.formData.AddField("userProfile", userSocialData.profileUrl);
                }

                request.callback = LoginGoogleCallback;
                request.parser = LoginGoogleResponseParser;

                encryptions.Clear();

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_google_login_failed",
                                                                     string.Empty,
                                                                     GoogleLoginSDK);
                GlobalSystem.instance.ShowLoadingRotation(false);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                string.Empty,
                "login_google_process_failed",
                string.Empty,
                GoogleLoginSDK);
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
    }

    /// <summary>
    /// Error and playerId 0 both show a message whose action restarts GoogleLoginSDK, and the error
    /// path also clears the type and Google id. A new player is tracked as a registration and sent
    /// to character creation; a returning player registers the device on mobile and goes to the
    /// lobby.
    /// </summary>
    public void LoginGoogleCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_google_server_failed",
                                                                 string.Empty,
                                                                 GoogleLoginSDK);

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.googleId = string.Empty;
        }
        else
        {
            LoginGoogleAPIResponse res = (LoginGoogleAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    string.Empty,
                    GoogleLoginSDK);
                return;
            }

            StaticData.loginType = EnumData.LoginType.google_plus;

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.playerId;
            StaticData.userName = res.playerName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.playerAvatar;
            StaticData.playerBadge = res.playerBadge;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;
            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            if (res.isNewPlayer == 1)
            {
                #region Analytics && API Tracker

                GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Google Register", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "register_google";
                parameters["fb_description"] = "Registered with Google+";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("User Register(s)", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_google", advertParams);
                }
                #endregion

                GoToCreateCharacter();
            }
            else
            {
                if (Application.isMobilePlatform)
                {
                    GlobalSystem.instance.RegisterDeviceToGCM();
                }
                GoToLobby();
            }
        }
    }

    /// <summary>
    /// Same layout as the Facebook login parser, with isNewPlayer read last. status and message are
    /// not read for this endpoint.
    /// </summary>
    public APIResponse LoginGoogleResponseParser(string jsonText)
    {
        LoginGoogleAPIResponse res = new LoginGoogleAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        res.isNewPlayer = APIUtility.GetInt(data, "isNewPlayer");

        return res;
    }

    /// <summary>
    /// When already connected it goes through GooglePlayConnect. Otherwise it authenticates through
    /// Unity's Social API, with AuthGoogleLink as the completion handler.
    /// </summary>
    void GoogleLinkSDK()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        if (UM_GameServiceManager.Instance.IsConnected)
        {
            GlobalSystem.instance.GooglePlayConnect();
        }
        else
        {
            Social.localUser.Authenticate(AuthGoogleLink);
        }
    }

    /// <summary>
    /// Same data gathering as AuthGoogleLogin, including the null-player guard, but sends to the
    /// link endpoint and retries through GoogleLinkSDK on failure.
    /// </summary>
    void AuthGoogleLink(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            GooglePlayerTemplate googlePlusPlayer = GooglePlayManager.Instance.player;
            if (googlePlusPlayer == null)
            {
                StaticData.googleId = string.Empty;
            }
            else
            {
                StaticData.googleId = GooglePlayManager.Instance.player.playerId;
            }

            GlobalSystem.instance.ShowLoadingRotation(true);

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                if (string.IsNullOrEmpty(googlePlusPlayer.name))
                {
                    userSocialData.userName = string.Empty;
                }
                else
                {
                    userSocialData.userName = googlePlusPlayer.name;
                }

                if (string.IsNullOrEmpty(GooglePlayManager.Instance.currentAccount))
                {
                    userSocialData.email = string.Empty;
                }
                else
                {
                    userSocialData.email = GooglePlayManager.Instance.currentAccount;
                }

                if (string.IsNullOrEmpty(googlePlusPlayer.iconImageUrl))
                {
                    userSocialData.profileUrl = string.Empty;
                }
                else
                {
                    userSocialData.profileUrl = googlePlusPlayer.iconImageUrl;
                }

                APIRequest request = new APIRequest();

                request.apiName = "axhLinkGoogle.php";

                List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
                if (NetworkConfig.IsUsingEncryption)
                {
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.googleId.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
                    encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));

                    request.formData.AddField("googleId", encryptions[0].encrypted);
                    request.formData.AddField("userName", encryptions[1].encrypted);
                    request.formData.AddField("userEmail", encryptions[2].encrypted);
                    request.formData.AddField("userProfile", encryptions[3].encrypted);

                    request.formData.AddField("ivGoogleId", encryptions[0].iv);
                    request.formData.AddField("ivUserName", encryptions[1].iv);
                    request.formData.AddField("ivUserEmail", encryptions[2].iv);
                    request.formData.AddField("ivUserProfile", encryptions[3].iv);
                }
                else
                {
                    request.formData.AddField("googleId", StaticData.googleId);
                    request.formData.AddField("userName", userSocialData.userName);
                    request.formData.AddField("userEmail", userSocialData.email);
                    request.formData.AddField("userProfile", userSocialData.profileUrl);
                }

                request.callback = LinkGoogleCallback;
                request.parser = LinkGoogleResponseParser;

                encryptions.Clear();

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                     "login_google_link_failed",
                                                                     string.Empty,
                                                                     GoogleLinkSDK);
                GlobalSystem.instance.ShowLoadingRotation(false);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_google_process_failed",
                                                                 string.Empty,
                                                                 GoogleLinkSDK);
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
    }

    /// <summary>
    /// Error or playerId 0 offer a retry through GoogleLinkSDK. Otherwise the returned session is
    /// saved before the status is checked. Status 1 stores the profile and shows the server's
    /// message leading to character creation; status 2 opens the replace prompt.
    /// </summary>
    public void LinkGoogleCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 string.Empty,
                                                                 GoogleLinkSDK);

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.googleId = string.Empty;
        }
        else
        {
            LinkGoogleAPIResponse res = (LinkGoogleAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    string.Empty,
                    GoogleLinkSDK);
                return;
            }

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            if (res.status == 1)
            {
                // The message is queued before the fields are copied. Its action waits for the
                // player's press, so the copy below is finished by the time GoToCreateCharacter
                // runs.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, res.message, string.Empty,
                                                                     GoToCreateCharacter);

                StaticData.loginType = EnumData.LoginType.google_plus;

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.playerAvatar;
                StaticData.playerBadge = res.playerBadge;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;

                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                #region Analytics && API Tracker
                GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Google Bind", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "bind_google_new";
                parameters["fb_description"] = "Link to Google+ was successful!";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_bind_google", advertParams);
                }
                #endregion
            }
            else if (res.status == 2)
            {
                ShowGoogleLinkPopup();
            }
        }
    }

    /// <summary>
    /// For status 1 or 2 it reads profile, title and currency. userLinkData is read for every
    /// status, so a reply without that key fails here.
    /// </summary>
    public APIResponse LinkGoogleResponseParser(string jsonText)
    {
        LinkGoogleAPIResponse res = new LinkGoogleAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");

        if (res.status == 1 || res.status == 2)
        {
            res.sessionId = APIUtility.GetString(data, "sessionId");
            res.playerId = APIUtility.GetInt(data, "playerId");
            res.playerName = APIUtility.GetString(data, "playerName");
            res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

            List<object> levelData = (data["titleData"] as List<object>);
            for (int i = 0; i < levelData.Count; i++)
            {
                var tempData = levelData[i] as Dictionary<string, object>;
                res.playerBadge = APIUtility.GetString(tempData, "titlePath");
                res.titleName = APIUtility.GetString(tempData, "titleName");
                res.titleId = APIUtility.GetInt(tempData, "titleId");
                res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
            }

            List<object> items = (data["playerCoin"] as List<object>);
            res.listCurrency = GlobalUtility.ParseCurrencyData(items);
        }

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    /// <summary>
    /// Handles the Yes answer of the Google replace prompt. An error reopens the prompt through the
    /// message's action and clears the type and Google id. Success stores the profile, registers
    /// the session and shows login_g+_succ leading to the lobby.
    /// </summary>
    public void LinkGoogleWriteCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {

            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 string.Empty,
                                                                 ShowGoogleLinkPopup);

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.googleId = string.Empty;
        }
        else
        {
            LinkGoogleAPIResponse res = (LinkGoogleAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            StaticData.loginType = EnumData.LoginType.google_plus;

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.playerId;
            StaticData.userName = res.playerName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.playerAvatar;
            StaticData.playerBadge = res.playerBadge;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;

            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            #region Analytics && API Tracker
            GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Google Bind", -1);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "bind_google_overwrite";
            parameters["fb_description"] = "ID binding was successful!";
            parameters["fb_success"] = "1";
            GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

            if (Application.isMobilePlatform)
            {
                var advertParams = new Dictionary<string, string>();
                advertParams.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_bind_google_replace", advertParams);
            }
            #endregion
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_g+_succ",
                                                                 string.Empty,
                                                                 GoToLobby);
        }
    }

    /// <summary>
    /// Reads every field regardless of status, as LinkGoogleWriteCallback uses them
    /// unconditionally.
    /// </summary>
    public APIResponse LinkGoogleWriteResponseParser(string jsonText)
    {
        LinkGoogleAPIResponse res = new LinkGoogleAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    #endregion

    #region Login/Link Facebook

    /// <summary>
    /// Opens the Facebook login dialog asking for public profile, email and friends permissions,
    /// with AuthCallback continuing the flow. The spinner is turned on after the call returns.
    /// </summary>
    void FBLoginSDK()
    {
        List<string> perms = new List<string> { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);

        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// After a successful login it fires two Graph requests at once, one for the profile fields and
    /// one for the picture URL. Each handler calls FBDataCheck, and the server request goes out
    /// after the second. A result with no error and no logged-in user does nothing further.
    /// </summary>
    void AuthCallback(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (result.Error != null)
        {
            Debug.Log(result.Error);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_fb_login_failed",
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                // redirect=0 makes the picture endpoint return JSON with data.url instead of the
                // image, which GetProfilePicCallBack reads.
                FB.API("/me?fields=name,email,gender,age_range", HttpMethod.GET, ParseInfoCallBack);
                FB.API("/me/picture?redirect=0", HttpMethod.GET, GetProfilePicCallBack);
                GlobalSystem.instance.ShowLoadingRotation(true);
            }
        }
    }

    /// <summary>
    /// Copies name, email and gender from the Graph reply, putting empty strings in place of absent
    /// keys so the values sent by FBDataCheck are never null.
    /// </summary>
    void ParseInfoCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        string title = string.Empty;
        string message = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);
            IDictionary<string, object> userData = result.ResultDictionary;

            //get profile name
            if (userData.ContainsKey("name"))
            {
                userSocialData.userName = userData["name"].ToString();
            }
            else userSocialData.userName = string.Empty;

            //get email
            if (userData.ContainsKey("email"))
            {
                userSocialData.email = userData["email"].ToString();
            }
            else userSocialData.email = string.Empty;

            //get gender
            if (userData.ContainsKey("gender"))
            {
                userSocialData.gender = userData["gender"].ToString();
            }
            else userSocialData.gender = string.Empty;

            //get age
            if (userData.ContainsKey("age_range"))
            {
                // age_range is a nested object, so the raw JSON is parsed again with MiniJSON to
                // reach its min and max entries.
                Dictionary<string, object> msg = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                Dictionary<string, object> age = msg["age_range"] as Dictionary<string, object>;

                userSocialData.ageRangeMin = APIUtility.GetInt(age, "min");
                userSocialData.ageRangeMax = APIUtility.GetInt(age, "max");
            }
            else
            {
                // Without an age range both bounds are 0, so FBDataCheck sends 0 as the age.
                userSocialData.ageRangeMin = 0;
                userSocialData.ageRangeMax = 0;
            }

            FBDataCheck();
        }
        else
        {
            // A failed Graph call resets the counter. In either arrival order the other callback
            // then stops at the first count, so no server request is sent for this attempt.
            dataFBCount = 0;
            title = result.Error.ToString();
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 title,
                                                                 "btn_ok");
        }
    }

    /// <summary>
    /// Reads data.url from the picture reply into profileUrl and reports completion to FBDataCheck.
    /// An error resets the counter and shows the error text.
    /// </summary>
    void GetProfilePicCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        string title = string.Empty;
        string message = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);

            Dictionary<string, object> msg = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            Dictionary<string, object> data = msg["data"] as Dictionary<string, object>;
            userSocialData.profileUrl = APIUtility.GetString(data, "url");

            FBDataCheck();
        }
        else
        {
            dataFBCount = 0;
            title = result.Error.ToString();
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 title,
                                                                 "btn_ok");
        }

    }

    /// <summary>
    /// Join point of the two Graph callbacks. The first call raises dataFBCount from 0 to 1 and
    /// returns; the second finds 1, resets it to 0 and sends the login. The request therefore waits
    /// for both profile and picture, whichever arrives first.
    /// </summary>
    void FBDataCheck()
    {
        if (dataFBCount != 1)
        {
            dataFBCount++;
            return;
        }

        dataFBCount = 0;

        // The Facebook id is read from the SDK's current token rather than from the Graph reply.
        AccessToken accessToken = AccessToken.CurrentAccessToken;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLoginFacebook.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(accessToken.UserId.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.gender.ToString()));

            request.formData.AddField("facebookId", encryptions[0].encrypted);
            request.formData.AddField("userName", encryptions[1].encrypted);
            request.formData.AddField("userProfile", encryptions[2].encrypted);
            request.formData.AddField("userEmail", encryptions[3].encrypted);
            request.formData.AddField("userGender", encryptions[4].encrypted);

            request.formData.AddField("ivFacebookId", encryptions[0].iv);
            request.formData.AddField("ivUserName", encryptions[1].iv);
            request.formData.AddField("ivUserProfile", encryptions[2].iv);
            request.formData.AddField("ivUserEmail", encryptions[3].iv);
            request.formData.AddField("ivUserGender", encryptions[4].iv);
        }
        else
        {
            request.formData.AddField("facebookId", accessToken.UserId);
            request.formData.AddField("userName", userSocialData.userName);
            request.formData.AddField("userProfile", userSocialData.profileUrl);
            request.formData.AddField("userEmail", userSocialData.email);
            request.formData.AddField("userGender", userSocialData.gender);
        }

        // The age sent is the maximum when it exceeds the minimum, otherwise the minimum: a range
        // of 18 to 20 sends 20, and 0 and 0 sends 0. The encrypted value takes index 5, after the
        // five fields added above.
        if (userSocialData.ageRangeMax > userSocialData.ageRangeMin)
        {
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMax.ToString()));

                request.formData.AddField("userAge", encryptions[5].encrypted);
                request.formData.AddField("ivUserAge", encryptions[5].iv);
            }
            else
            {
                request.formData.AddField("userAge", userSocialData.ageRangeMax);
            }
        }
        else
        {
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMin.ToString()));

                request.formData.AddField("userAge", encryptions[5].encrypted);
                request.formData.AddField("ivUserAge", encryptions[5].iv);
            }
            else
            {
                request.formData.AddField("userAge", userSocialData.ageRangeMin);
            }
        }

        request.callback = LoginFacebookCallback;
        request.parser = LoginFacebookResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// A server error shows a fixed key, clears the type and Facebook id, and logs out of the
    /// Facebook SDK. A zero player id shows fail_login. Otherwise the profile is stored and new
    /// players go to character creation while returning players go to the lobby.
    /// </summary>
    public void LoginFacebookCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_fb_login_failed_server",
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.facebookId = string.Empty;
            // Logging out of the SDK here means the next Facebook button press starts a fresh
            // login dialog.
            FB.LogOut();
        }
        else
        {
            LoginFacebookAPIResponse res = (LoginFacebookAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            StaticData.loginType = EnumData.LoginType.facebook;

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.playerId;
            StaticData.userName = res.playerName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.playerAvatar;
            StaticData.playerBadge = res.playerBadge;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;
            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            if (res.isNewPlayer == 1)
            {
                #region Analytics && API Tracker

                GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Facebook Register", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "register_facebook";
                parameters["fb_description"] = "Registered with Facebook";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("User Register(s)", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_facebook", advertParams);
                }
                #endregion

                GoToCreateCharacter();
            }
            else
            {
                if (Application.isMobilePlatform)
                {
                    GlobalSystem.instance.RegisterDeviceToGCM();
                }
                GoToLobby();
            }
        }
    }

    /// <summary>
    /// Same layout as the Google login parser, with the avatar read before the name. Status and
    /// message are not read.
    /// </summary>
    public APIResponse LoginFacebookResponseParser(string jsonText)
    {
        Debug.Log("Facebook login response received");

        LoginFacebookAPIResponse res = new LoginFacebookAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");
        res.playerName = APIUtility.GetString(data, "playerName");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        res.isNewPlayer = APIUtility.GetInt(data, "isNewPlayer");

        return res;
    }

    /// <summary>
    /// Opens the same permission dialog as FBLoginSDK but continues with AuthLinkCallback, so the
    /// data ends up at the link endpoint.
    /// </summary>
    void FBLinkSDK()
    {
        List<string> perms = new List<string> { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthLinkCallback);

        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// Link version of AuthCallback. It fires the same two Graph requests with the link handlers.
    /// </summary>
    void AuthLinkCallback(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (result.Error != null)
        {
            Debug.Log(result.Error);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_fb_login_failed",
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                FB.API("/me?fields=name,email,gender,age_range", HttpMethod.GET, ParseLinkInfoCallBack);
                FB.API("/me/picture?redirect=0", HttpMethod.GET, GetProfilePicLinkCallBack);
                GlobalSystem.instance.ShowLoadingRotation(true);
            }
        }
    }

    /// <summary>
    /// Same field extraction as ParseInfoCallBack, without logging the raw reply, and continues
    /// with FBDataLinkCheck. It shares dataFBCount with the login flow.
    /// </summary>
    void ParseLinkInfoCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        string title = string.Empty;
        string message = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            IDictionary<string, object> userData = result.ResultDictionary;

            //get profile name
            if (userData.ContainsKey("name"))
            {
                userSocialData.userName = userData["name"].ToString();
            }
            else userSocialData.userName = string.Empty;

            //get email
            if (userData.ContainsKey("email"))
            {
                userSocialData.email = userData["email"].ToString();
            }
            else userSocialData.email = string.Empty;

            //get gender
            if (userData.ContainsKey("gender"))
            {
                userSocialData.gender = userData["gender"].ToString();
            }
            else userSocialData.gender = string.Empty;

            //get age
            if (userData.ContainsKey("age_range"))
            {
                Dictionary<string, object> msg = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                Dictionary<string, object> age = msg["age_range"] as Dictionary<string, object>;

                userSocialData.ageRangeMin = APIUtility.GetInt(age, "min");
                userSocialData.ageRangeMax = APIUtility.GetInt(age, "max");
            }
            else
            {
                userSocialData.ageRangeMin = 0;
                userSocialData.ageRangeMax = 0;
            }

            FBDataLinkCheck();
        }
        else
        {
            dataFBCount = 0;
            title = result.Error.ToString();
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 title,
                                                                 "btn_ok");
        }
    }

    /// <summary>
    /// Link version of GetProfilePicCallBack. It reads data.url and reports to FBDataLinkCheck.
    /// </summary>
    void GetProfilePicLinkCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        string title = string.Empty;
        string message = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            Dictionary<string, object> msg = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            Dictionary<string, object> data = msg["data"] as Dictionary<string, object>;
            userSocialData.profileUrl = APIUtility.GetString(data, "url");

            FBDataLinkCheck();
        }
        else
        {
            dataFBCount = 0;
            title = result.Error.ToString();
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 title,
                                                                 "btn_ok");
        }
    }

    /// <summary>
    /// Same join and age rule as FBDataCheck, but sends the fields to the Facebook link endpoint
    /// with LinkFacebookCallback as the handler.
    /// </summary>
    void FBDataLinkCheck()
    {
        if (dataFBCount != 1)
        {
            dataFBCount++;
            return;
        }

        dataFBCount = 0;

        AccessToken accessToken = AccessToken.CurrentAccessToken;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "axhLinkFacebook.php";

        List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptions.Add(SecurityEncryptionUtility.Encrypt(accessToken.UserId.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
            encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.gender.ToString()));

            request.formData.AddField("facebookId", encryptions[0].encrypted);
            request.formData.AddField("userName", encryptions[1].encrypted);
            request.formData.AddField("userProfile", encryptions[2].encrypted);
            request.formData.AddField("userEmail", encryptions[3].encrypted);
            request.formData.AddField("userGender", encryptions[4].encrypted);

            request.formData.AddField("ivFacebookId", encryptions[0].iv);
            request.formData.AddField("ivUserName", encryptions[1].iv);
            request.formData.AddField("ivUserProfile", encryptions[2].iv);
            request.formData.AddField("ivUserEmail", encryptions[3].iv);
            request.formData.AddField("ivUserGender", encryptions[4].iv);
        }
        else
        {
            request.formData.AddField("facebookId", accessToken.UserId);
            request.formData.AddField("userName", userSocialData.userName);
            request.formData.AddField("userProfile", userSocialData.profileUrl);
            request.formData.AddField("userEmail", userSocialData.email);
            request.formData.AddField("userGender", userSocialData.gender);
        }

        // Sends the maximum age when it is above the minimum, otherwise the minimum, at encryption
        // index 5, as in FBDataCheck.
        if (userSocialData.ageRangeMax > userSocialData.ageRangeMin)
        {
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMax.ToString()));

                request.formData.AddField("userAge", encryptions[5].encrypted);
                request.formData.AddField("ivUserAge", encryptions[5].iv);
            }
            else
            {
                request.formData.AddField("userAge", userSocialData.ageRangeMax);
            }
        }
        else
        {
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptions.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMin.ToString()));

                request.formData.AddField("userAge", encryptions[5].encrypted);
                request.formData.AddField("ivUserAge", encryptions[5].iv);
            }
            else
            {
                request.formData.AddField("userAge", userSocialData.ageRangeMin);
            }
        }

        request.callback = LinkFacebookCallback;
        request.parser = LinkFacebookResponseParser;

        encryptions.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Mirrors LinkGoogleCallback. playerId 0 offers a retry through FBLinkSDK, and the session is
    /// saved before the status check. Status 1 stores the profile and leads to character creation;
    /// status 2 asks whether to replace the existing link.
    /// </summary>
    public void LinkFacebookCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.facebookId = string.Empty;
        }
        else
        {
            LinkFacebookAPIResponse res = (LinkFacebookAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    string.Empty,
                    FBLinkSDK);
                return;
            }

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            if (res.status == 1)
            {
                // The message is queued before the fields are copied. Its action waits for the
                // player's press, so the copy is complete before character creation starts.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, res.message, string.Empty, GoToCreateCharacter);

                StaticData.loginType = EnumData.LoginType.facebook;

                StaticData.playerId = res.playerId;
                StaticData.userName = res.playerName;
                StaticData.listStaticCurrency = res.listCurrency;
                StaticData.playerAvatar = res.playerAvatar;
                StaticData.playerBadge = res.playerBadge;
                StaticData.titleName = res.titleName;
                StaticData.titleId = res.titleId;
                StaticData.achievememtId = res.achievementId;
                StaticData.userMail = res.memberEmail;
                StaticData.playerMobile = res.memberMobile;
                StaticData.facebookId = res.facebookId;
                StaticData.googleId = res.googleId;

                #region Analytics && API Tracker
                GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Facebook Bind", -1);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "bind_facebook_new";
                parameters["fb_description"] = "Link to Facebook was successful!";
                parameters["fb_success"] = "1";
                GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

                if (Application.isMobilePlatform)
                {
                    var advertParams = new Dictionary<string, string>();
                    advertParams.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_bind_facebook", advertParams);
                }
                #endregion
            }
            else if (res.status == 2)
            {
                ShowFacebookLinkPopup();
            }
        }
    }

    /// <summary>
    /// For status 1 or 2 it reads profile, title and currency. userLinkData is read for every
    /// status.
    /// </summary>
    public APIResponse LinkFacebookResponseParser(string jsonText)
    {
        LinkFacebookAPIResponse res = new LinkFacebookAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");

        if (res.status == 1 || res.status == 2)
        {
            res.sessionId = APIUtility.GetString(data, "sessionId");
            res.playerId = APIUtility.GetInt(data, "playerId");
            res.playerName = APIUtility.GetString(data, "playerName");
            res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

            List<object> levelData = (data["titleData"] as List<object>);
            for (int i = 0; i < levelData.Count; i++)
            {
                var tempData = levelData[i] as Dictionary<string, object>;
                res.playerBadge = APIUtility.GetString(tempData, "titlePath");
                res.titleName = APIUtility.GetString(tempData, "titleName");
                res.titleId = APIUtility.GetInt(tempData, "titleId");
                res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
            }

            List<object> items = (data["playerCoin"] as List<object>);
            res.listCurrency = GlobalUtility.ParseCurrencyData(items);
        }

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }

    /// <summary>
    /// Handles the Yes answer of the Facebook replace prompt. Unlike the link callback, an error
    /// just shows its message and clears the type and Facebook id. Success stores the profile,
    /// registers the session and shows login_fb_login_succ leading to the lobby.
    /// </summary>
    public void LinkFacebookWriteCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 response.errorMessage,
                                                                 "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.facebookId = string.Empty;
        }
        else
        {
            LinkFacebookAPIResponse res = (LinkFacebookAPIResponse)response;
            if (res.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                    "global_title_whoops",
                    "fail_login",
                    "btn_ok");
                return;
            }

            StaticData.loginType = EnumData.LoginType.facebook;

            StaticData.apiSession = res.sessionId;
            DataUtility.SaveSessionID(res.sessionId);

            StaticData.playerId = res.playerId;
            StaticData.userName = res.playerName;
            StaticData.listStaticCurrency = res.listCurrency;
            StaticData.playerAvatar = res.playerAvatar;
            StaticData.playerBadge = res.playerBadge;
            StaticData.titleName = res.titleName;
            StaticData.titleId = res.titleId;
            StaticData.achievememtId = res.achievementId;
            StaticData.userMail = res.memberEmail;
            StaticData.playerMobile = res.memberMobile;
            StaticData.facebookId = res.facebookId;
            StaticData.googleId = res.googleId;

            RegisterSession();

            #region Analytics && API Tracker
            GlobalSystem.instance.TrackAPI("User Bind", "Success Bind", "Facebook Bind", -1);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "bind_facebook_overwrite";
            parameters["fb_description"] = "ID binding was successful!";
            parameters["fb_success"] = "1";
            GlobalSystem.instance.TrackEventsViaFacebook("Guest ID Bind", null, parameters);

            if (Application.isMobilePlatform)
            {
                var advertParams = new Dictionary<string, string>();
                advertParams.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_bind_facebook_replace", advertParams);
            }
            #endregion

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                                                                 "login_fb_login_succ",
                                                                 string.Empty,
                                                                 GoToLobby);
        }
    }

    /// <summary>
    /// Reads every field regardless of status, as LinkFacebookWriteCallback uses them
    /// unconditionally.
    /// </summary>
    public APIResponse LinkFacebookWriteResponseParser(string jsonText)
    {
        LinkFacebookAPIResponse res = new LinkFacebookAPIResponse();

        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");
        res.sessionId = APIUtility.GetString(data, "sessionId");
        res.playerId = APIUtility.GetInt(data, "playerId");
        res.playerName = APIUtility.GetString(data, "playerName");
        res.playerAvatar = APIUtility.GetString(data, "playerAvatar");

        List<object> levelData = (data["titleData"] as List<object>);
        for (int i = 0; i < levelData.Count; i++)
        {
            var tempData = levelData[i] as Dictionary<string, object>;
            res.playerBadge = APIUtility.GetString(tempData, "titlePath");
            res.titleName = APIUtility.GetString(tempData, "titleName");
            res.titleId = APIUtility.GetInt(tempData, "titleId");
            res.achievementId = APIUtility.GetInt(tempData, "achievement_id");
        }

        List<object> items = (data["playerCoin"] as List<object>);
        res.listCurrency = GlobalUtility.ParseCurrencyData(items);

        List<object> userLinkDatas = (data["userLinkData"] as List<object>);
        for (int i = 0, count = userLinkDatas.Count; i < count; i++)
        {
            var userLinkData = userLinkDatas[i] as Dictionary<string, object>;

            res.memberId = APIUtility.GetInt(userLinkData, "memberId");
            res.memberEmail = APIUtility.GetString(userLinkData, "memberEmail");
            res.memberMobile = APIUtility.GetString(userLinkData, "memberMobile");
            res.facebookId = APIUtility.GetString(userLinkData, "facebookId");
            res.googleId = APIUtility.GetString(userLinkData, "googleId");
        }

        return res;
    }


    #endregion

    #region First install tracking

    /// <summary>
    /// Saves IMEI through SaveFirstTimeInstall in both branches, so the stored value is updated
    /// whether or not the server accepted the report. Only success tracks the install and shows the
    /// login_welcome popup. The spinner is never touched here, since Start did not turn it on for
    /// this request.
    /// </summary>
    public void FirstInstallCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            DataUtility.SaveFirstTimeInstall(IMEI);
        }
        else
        {
            DataUtility.SaveFirstTimeInstall(IMEI);

            #region Track Analytics && API
            GlobalSystem.instance.TrackAPI("Application", "Install", "Success", -1);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "first_install";
            parameters["fb_description"] = "Application installation was successful!";
            parameters["fb_success"] = "1";
            GlobalSystem.instance.TrackEventsViaFacebook("First Install", null, parameters);

            if (Application.isMobilePlatform)
            {
                var advertParams = new Dictionary<string, string>();
                advertParams.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_first_install", advertParams);
            }
            #endregion

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,
                "login_welcome", "btn_ok");
        }
    }

    /// <summary>
    /// Reads only status and message from the install reply.
    /// </summary>
    public APIResponse FirstInstallResponseParser(string jsonText)
    {
        FirstInstallAPIResponse res = new FirstInstallAPIResponse();
        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(data, "status");
        res.message = APIUtility.GetString(data, "message");

        return res;
    }

    #endregion
}
