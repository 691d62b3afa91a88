/*
 * Keeps localized UI text and per-language text scales as static arrays that share one index
 * order, the order of cLST_COUNTRY. Each array holds one entry per language code, six in all, so a
 * new language needs an entry appended to every array in the same position. Entries use \n for
 * line breaks inside the rendered text.
 */
using UnityEngine;

public class clLocStrings : MonoBehaviour {

	/// <summary>
	/// Language codes: index 0 is "en" and index 5 is "cn", and every other array here is read with
	/// the same index.
	/// </summary>
	public static string[] cLST_COUNTRY = new string[] { "en", "pt", "br", "es", "fr", "cn" };
	/// <summary>
	/// Opening and closing rich-text color tags in the &lt;color=#...&gt; form that TextMeshPro
	/// reads; text between them is tinted.
	/// </summary>
	private static string HEX_COLOR_PURPLE = "<color=#993366>";
	private static string HEX_COLOR_END = "</color>";

	#region TUTORIAL
	// TUTORIAL
	public static string[] cLST_TUTORIAL_TAP_TO_PLAY = new string[] { "TAP TO PLAY", "TOCA PARA JOGAR", "TOQUE PARA JOGAR", "TOQUE PARA JUGAR", "TOUCHER POUR JOUER", "点击开始" };
    public static string[] cLST_TUTORIAL_GOT_IT = new string[] { "Got it!", "OK!", "OK!", "OK!", "OK !", "噢了！" };
	/// <summary>
	/// One tutorial phrase is split over this array and the next ones, so each language's pieces
	/// must stay at the same index in every array.
	/// </summary>
	public static string[] cLST_TUTORIAL_TOUCH_AND = new string[] { "Touch and", "Toca e", "Toque e", "Toque y", "Toucher et", "触摸并" };
	public static string[] cLST_TUTORIAL_HOLD = new string[] { "HOLD", "DEIXA FICAR O DEDO", "DEIXE FICAR O DEDO", "MANTENGA PRESIONADO", "MAINTENIR", "保持" };
	public static string[] cLST_TUTORIAL_TO = new string[] { "to", "para", "pa", "para", "pour", string.Empty };
	public static string[] cLST_TUTORIAL_STOP = new string[] { "STOP", "PARAR", "PARAR", string.Empty, "S'ARRÊTER", "以停止" };
	/// <summary>
	/// The "fr" entry breaks into three lines while the others use at most two.
	/// </summary>
	public static string[] cLST_TUTORIAL_TOUCH_STEER_LEFT = new string[] { "TOUCH TO\nSTEER LEFT", "TOCA PARA\nVIRAR", "TOQUE PARA\nVIRAR", "TOCAR PARA\nVOLVER", "TOUCHER POUR\nTOURNER\nÀ GAUCHE", "触摸左转" };
	#endregion

	#region SHOP
	/// <summary>
	/// Paired by index with cLST_SUB_SHOP_NO_ADS_TEXT_SCALE.
	/// </summary>
	public static string[] cLST_SUB_SHOP_BTN_NO_ADS = new string[] { "no\nads", "sem\nads", "sem\nads", "sin\nads", "pas\npubs", "去除\n广告" };
	/// <summary>
	/// Text scale of the no-ads label for each language; only "fr" at index 4 is smaller, at 0.045
	/// instead of 0.05.
	/// </summary>
	public static Vector2[] cLST_SUB_SHOP_NO_ADS_TEXT_SCALE = new Vector2[] { 	new Vector2 (0.05f, 0.05f), 
													new Vector2 (0.05f, 0.05f),
													new Vector2 (0.05f, 0.05f),
													new Vector2 (0.05f, 0.05f),
													new Vector2 (0.045f, 0.045f),
													new Vector2 (0.05f, 0.05f)};
	#endregion

	#region GAME OVER

	/// <summary>
	/// Game-over screen labels, one per cLST_COUNTRY entry.
	/// </summary>
	public static string[] cLST_SUB_GAME_OVER_TITLE = new string[] { "GAME OVER", "GAME OVER", "GAME OVER", "GAME OVER", "GAME OVER", "游戏结束" };
	public static string[] cLST_SUB_GAME_OVER_FREE = new string[] { "free", "grátis", "grátis", "gratis", "gratuit", "免费" };
	public static string[] cLST_SUB_GAME_OVER_DESC_SCORE = new string[] { "score", "pontuação", "pontuação", "puntos", "score", "分数" };
	public static string[] cLST_SUB_GAME_OVER_DESC_BEST = new string[] { "best", "o teu melhor", "o seu melhor", "mejor", "meilleur", "最佳战绩" };
	public static string[] cLST_SUB_GAME_OVER_DESC_SHARE = new string[] { "SHARE", "PARTILHAR", "PARTILHAR", "COMPARTIR", "PARTAGER", "分享" };
	/// <summary>
	/// Share label scale: 0.1 for "en" and "cn", 0.075 for the other four.
	/// </summary>
	public static Vector2[] cLST_SUB_GAME_OVER_DESC_SHARE_SCALE = new Vector2[] {	new Vector2 (0.1f, 0.1f), 
													new Vector2 (0.075f, 0.075f),
													new Vector2 (0.075f, 0.075f),
													new Vector2 (0.075f, 0.075f),
													new Vector2 (0.075f, 0.075f),
													new Vector2 (0.1f, 0.1f)};
	public static string[] cLST_SUB_GAME_OVER_DESC_NEW_BEST = new string[] { "NEW BEST", "NOVO RECORDE", "NOVO MELHOR", "NUEVO RECORDE", "NOUVEAU\nMEILLEUR", "新的纪录" };
	/// <summary>
	/// Uniform 0.0667 for "en" and "cn", 0.043 wide by 0.06 tall for "pt", "br" and "es", and
	/// uniform 0.043 for "fr".
	/// </summary>
	public static Vector2[] cLST_SUB_GAME_OVER_DESC_NEW_BEST_SCALE = new Vector2[] {new Vector2 (0.06666666f, 0.06666666f), 
		new Vector2 (0.043f, 0.06f),
		new Vector2 (0.043f, 0.06f),
		new Vector2 (0.043f, 0.06f),
		new Vector2 (0.043f, 0.043f),
		new Vector2 (0.06666666f, 0.06666666f)};
	/// <summary>
	/// Best label scale: 0.06 for "en", "fr" and "cn", 0.05 for "pt", "br" and "es".
	/// </summary>
	public static Vector2[] cLST_SUB_GAME_OVER_DESC_BEST_SCALE = new Vector2[] {new Vector2 (0.06f, 0.06f), 
		new Vector2 (0.05f, 0.05f),
		new Vector2 (0.05f, 0.05f),
		new Vector2 (0.05f, 0.05f),
		new Vector2 (0.06f, 0.06f),
		new Vector2 (0.06f, 0.06f)};
	/// <summary>
	/// Only the "fr" restart prompt is split over two lines.
	/// </summary>
	public static string[] cLST_SUB_GAME_OVER_TAP_TO_RESTART = new string[] { "TAP TO RESTART", "TOCA PARA RECOMEÇAR", "TOQUE PARA RECOMEÇAR", "TOCAR PARA INICIAR", "TOUCHER POUR\nRECOMMENCER", "点击重玩" };

	#endregion

	#region MAIN MENU
	/// <summary>
	/// Main menu prompt, in the same language order.
	/// </summary>
	public static string[] cLST_SUB_MAIN_TAP_TO_PLAY = new string[] { "TAP TO PLAY", "TOCA PARA JOGAR", "TOQUE PARA JOGAR", "TOQUE PARA JUGAR", "TOUCHER POUR JOUER", "点击重玩" };

	#endregion

	#region SHARE

	/// <summary>
	/// Share message pieces: the three arrays are paired by index, and each language splits its
	/// sentence across them at different points, so a language's three entries must be edited
	/// together.
	/// </summary>
	public static string[] cLST_SHARE_OMG_I_JUST_SCORED = new string[] { "OMG! I scored", "OMG! Consegui", "OMG! Consegui", "OMG! Yo solo", "OMG ! J'ai fait", "棒呆了！我刚在#GrandPrix1966上得了" };
	public static string[] cLST_SHARE_GAME = new string[] { "in #GrandPrix1966 !", "pontos no #GrandPrix1966 !", "pontos no #GrandPrix1966 !", "puntos no #GrandPrix1966 !", "points à #GrandPrix1966 !", "分！" };
	public static string[] cLST_SHARE_CAN_YOU_BEAT_MY_SCORE = new string[] { "Can you beat my score?", "Consegues bater o meu recorde?", "Você consegue fazer mais pontos?", "Puede vencer a mi puntuación?", "Peux-tu me battre ?", "你能打破我的纪录吗？" };

	#endregion


	/// <summary>
	/// Popup button, title and message texts; TITLE and MSG in a name mark the role, and every
	/// array keeps the six-entry order.
	/// </summary>
	public static string[] cLST_POPUP_BTN_OK = new string[] { "OK", "OK", "OK", "OK", "OK", "OK" };
	public static string[] cLST_POPUP_TITLE_PLEASE_WAIT = new string[] { "please wait", "espera por favor", "espere por favor", "esperar por favor", "patientez", "请稍候" };
	/// <summary>
	/// Line breaks differ by language, for example "pt" and "br" break after the first word while
	/// "es" breaks later.
	/// </summary>
	public static string[] cLST_POPUP_MSG_CONNECTING_TO_THE_STORE = new string[] { "connecting to\nthe store...", "ligando-se\nà loja...", "ligando-se \nà loja...", "conexión al\nalmacén...", "connexion\nau store...", "连接至\n商店中..." };
	public static string[] cLST_POPUP_MSG_PLEASE_WAIT = new string[] { "please wait...", "espera por favor", "espere por favor", "esperar por favor", "patientez", "请稍候" };
	public static string[] cLST_POPUP_TITLE_CONGRATULATIONS = new string[] { "Congratulations!", "Parabéns", "Parabéns", "¡Bravo!", "Félicitation !", "祝贺！" };
	public static string[] cLST_POPUP_MSG_YOU_EARNED = new string[] { "you got", "recebeste", "recebeu", "tu tienes", "vous avez gagné", "你得到" };
	public static string[] cLST_POPUP_MSG_NEW_CUBE_UNLOCKED = new string[] { "New Cube Unlocked!", "Novo Cubo\nDesbloqueado!", "Novo Cubo\nDesbloqueado!", "Nuevo Cubo\nDesbloqueado!", "Nouveau Cube\nDébloqué !", "新的方块已解锁！" };
	public static string[] cLST_POPUP_MSG_FAILED_TO_SHARE = new string[] { "Failed to Share!", "Partilha falhada!", "Partilha falhada!", "Compartir falló", "Echec du partage !", "分享失败！" };
	public static string[] cLST_POPUP_MSG_SCORE_SHARED = new string[] { "Score shared!", "Pontuação partilhada!", "Pontuação partilhada!", "Resultados compartidos", "Score partagé !", "分数已分享！" };
	public static string[] cLST_POPUP_MSG_FREE_ORBS = new string[] { "Free orbs", "Esferas grátis", "Esferas grátis", "Orbes gratis", "Orbes gratuits", "免费球球" };
	public static string[] cLST_POPUP_TITLE_OOPS = new string[] { "oops!", "oops!", "oops!", "oops", "oops!", "oops!" };
	/// <summary>
	/// Line counts differ between entries of one array: "en" uses two lines here, "pt" and "br"
	/// three, and "fr" three.
	/// </summary>
	public static string[] cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER = new string[] { "please try\nagain later...", "por favor\ntenta mais\ntarde...", "por favor\ntente mais\ntarde...", "por favor\nintentarlo más tarde...", "merci de\nréessayer\nplus tard...", "一会儿再\n试试吧..." };
	public static string[] cLST_POPUP_TITLE_ERROR = new string[] { "error", "erro", "erro", "erro", "erreur", "错误" };
	public static string[] cLST_POPUP_MSG_TRANSACTION_FAILED = new string[] { "transaction\nfailed!", "a compra falhou!", "a compra falhou!", "falló la compra", "transaction\néchouée !", "交易失败！" };
	public static string[] cLST_POPUP_TITLE_ALERT = new string[] { "alert", "alerta", "alerta", "alerta", "alerte", "警告" };
	/// <summary>
	/// Most entries break after the first words, but "es" and "cn" stay on one line.
	/// </summary>
	public static string[] cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED = new string[] { "transactions \nrestored!", "as compras foram\nrecuperadas!", "as compras foram\nrecuperadas!", "compra restaurado", "transaction\nrestaurée !", "交易已恢复" };
	/// <summary>
	/// Start cue text, indexed like the rest.
	/// </summary>
	public static string[] cLST_TXT_GO = new string[] { "GO!", "COMEÇA!", "VAI!", "VA!", "PARTEZ !", "冲吧！" };
}
