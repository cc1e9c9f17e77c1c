/*
 * Fills the scene's UI Text labels with localized strings from GameData when the object starts,
 * passing most of them through ArabicFixer.Fix first. The "collect x" label is built one of two
 * ways, depending on BackgroundControl.is_ar_language. The file also holds string extension
 * helpers that GZip-compress text to bytes and decompress it back. A string must be decompressed
 * with the same encoding it was compressed with. A separate helper drains a BinaryReader into a
 * byte array.
 */
using My.Utilities;
using System;
using System.IO;
using System.Text;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

public class LanguageObject : MonoBehaviour {

    /// <summary>
    /// Any label that Start sets must be wired up in the inspector. Start dereferences each one in
    /// turn, so a missing reference throws NullReferenceException and skips every assignment after
    /// it.
    /// </summary>
    public Text obj_daily_reward, obj_pick_your_gift, obj_collect, obj_brilliance_home, obj_brilliance_complete, obj_settings, obj_music, obj_sound, obj_notifications, obj_privacy_policy, obj_contact_us, obj_shop, obj_remove_ads_shop, obj_remove_ads_shop_sale, obj_remove_ads_sale,
             obj_more_20, obj_more_30, obj_more_50, obj_hot, obj_best , obj_video_coins , obj_watch , obj_first_word_1, obj_first_word_2, obj_next , obj_chapter_complete , obj_collect_x
             , obj_bonus_words_title , obj_bonus_words_content , obj_bonus_found_guide , obj_got_it , obj_rate_content , obj_rate_us , obj_sale_on_sale , obj_sale_on_shop , obj_need_more_coins
             , obj_level_x_2;

    // Use this for initialization
    void Start ()
    {
        obj_daily_reward.text = ArabicSupport.ArabicFixer.Fix(GameData.language_daily_reward);
        obj_pick_your_gift.text = ArabicSupport.ArabicFixer.Fix(GameData.language_pick_your_gift);
        obj_collect.text = ArabicSupport.ArabicFixer.Fix(GameData.language_collect);
        obj_brilliance_home.text = ArabicSupport.ArabicFixer.Fix(GameData.language_brilliance);
        obj_brilliance_complete.text = ArabicSupport.ArabicFixer.Fix(GameData.language_brilliance);
        obj_settings.text = ArabicSupport.ArabicFixer.Fix(GameData.language_settings);
        obj_music.text = ArabicSupport.ArabicFixer.Fix(GameData.language_music);
        obj_sound.text = ArabicSupport.ArabicFixer.Fix(GameData.language_sound);
        obj_notifications.text = ArabicSupport.ArabicFixer.Fix(GameData.language_notifications);
        obj_privacy_policy.text = ArabicSupport.ArabicFixer.Fix(GameData.language_privacy_policy);
        obj_contact_us.text = ArabicSupport.ArabicFixer.Fix(GameData.language_contact_us);
        obj_shop.text = ArabicSupport.ArabicFixer.Fix(GameData.language_shop);
        obj_remove_ads_shop.text = ArabicSupport.ArabicFixer.Fix(GameData.language_remove_ads);
        obj_remove_ads_shop_sale.text = ArabicSupport.ArabicFixer.Fix(GameData.language_remove_ads);
        obj_remove_ads_sale.text = ArabicSupport.ArabicFixer.Fix(GameData.language_remove_ads);
        // The percentage prefix is joined outside Fix, so only the localized word is reshaped,
        // giving "20% " followed by the fixed word.
        obj_more_20.text = "20% "+ArabicSupport.ArabicFixer.Fix(GameData.language_more);
        obj_more_30.text = "30% " + ArabicSupport.ArabicFixer.Fix(GameData.language_more);
        obj_more_50.text = "50% " + ArabicSupport.ArabicFixer.Fix(GameData.language_more);
        obj_hot.text = ArabicSupport.ArabicFixer.Fix(GameData.language_hot);
        obj_best.text = ArabicSupport.ArabicFixer.Fix(GameData.language_best);
        obj_next.text = ArabicSupport.ArabicFixer.Fix(GameData.language_next);
        obj_chapter_complete.text = ArabicSupport.ArabicFixer.Fix(GameData.language_chapter_complete);
        // For Arabic, the fixed text gets the coin count appended after a space. For other
        // languages, the localized string is used as a format pattern, so a pattern like "Collect
        // {0}" with 50 coins gives "Collect 50". A pattern with stray braces would throw
        // FormatException.
        if (BackgroundControl.is_ar_language)
        {
            string line_1 = ArabicSupport.ArabicFixer.Fix(GameData.language_collect_x);
            obj_collect_x.text = line_1  +" "+ SingleInstance<GameConfig>.Instance.ChapterRewardCoins;
        } else {
            obj_collect_x.text = String.Format(GameData.language_collect_x, SingleInstance<GameConfig>.Instance.ChapterRewardCoins);
        }
        obj_bonus_words_title.text = ArabicSupport.ArabicFixer.Fix(GameData.language_bonus_words_title);
        obj_bonus_words_content.text = ArabicSupport.ArabicFixer.Fix(GameData.language_bonus_words_content);
        obj_rate_content.text = ArabicSupport.ArabicFixer.Fix(GameData.language_rate_content);
        obj_rate_us.text = ArabicSupport.ArabicFixer.Fix(GameData.language_rate_us);
        // The sale text is assigned as is, without Fix.
        obj_sale_on_sale.text = GameData.language_sale;
        obj_sale_on_shop.text = GameData.language_sale;
        obj_need_more_coins.text = ArabicSupport.ArabicFixer.Fix(GameData.language_need_more_coins);
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
namespace My.Utilities {
    /// <summary>
      /// Provides simplied mechanism for serialising/decerialising strings to a more compressd byte array format
      /// </summary>
    public static class StringZipExtensions {
        /// <summary>
        /// Encodes the string, then writes the bytes through a GZip stream into memory, so the
        /// result is a complete GZip payload.
        /// </summary>
        public static byte[] Compress(this string stringToCompress, Encoding encoding) {
            byte[] buffer = encoding.GetBytes(stringToCompress);

            using (MemoryStream stream = new MemoryStream()) {
                using (GZipStream zipStream = new GZipStream(stream, CompressionMode.Compress)) {
                    zipStream.Write(buffer, 0, buffer.Length);
                    // Closing the GZip stream flushes the final compressed block and footer into
                    // the MemoryStream. Without it, ToArray would return truncated data. ToArray
                    // still works after the memory stream is closed.
                    zipStream.Close();
                    return stream.ToArray();
                }
            }
        }
        public static byte[] Compress(this string stringToCompress) {
            // Uses UTF-8 by default, so DecompressToString with no encoding argument reverses it.
            return Compress(stringToCompress, new UTF8Encoding());
        }

        /// <summary>
        /// Inflates the input in 1024-byte chunks into a growing memory stream. The input must be
        /// GZip data, or the GZip stream throws while reading.
        /// </summary>
        public static string DecompressToString(this byte[] compressedString, Encoding encoding) {
            using (MemoryStream stream = new MemoryStream(compressedString)) {
                using (GZipStream zipStream = new GZipStream(stream, CompressionMode.Decompress)) {
                    using (MemoryStream streamWriter = new MemoryStream()) {
                        byte[] buffer = new byte[1024];
                        int totalRead = 0;
                        int read;
                        while ((read = zipStream.Read(buffer, 0, 1024)) > 0) {
                            streamWriter.Write(buffer, 0, read);
                            totalRead += read;
                        }

                        // GetBuffer returns the whole internal buffer, which can be longer than
                        // the data. totalRead limits decoding to the bytes actually written; for
                        // example, 1500 written bytes decode as exactly 1500 even if the buffer
                        // capacity is larger.
                        return encoding.GetString(streamWriter.GetBuffer(), 0, totalRead);
                    }
                }
            }
        }
        /// <summary>
        /// Pairs with the UTF-8 Compress overload.
        /// </summary>
        public static string DecompressToString(this byte[] compressedString) {
            return DecompressToString(compressedString, new UTF8Encoding());
        }

        /// <summary>
        /// Copies everything from the reader's current position until Read returns 0, in 4096-byte
        /// chunks. An exhausted reader yields an empty array.
        /// </summary>
        public static byte[] ReadAllBytes(this BinaryReader reader) {
            using (MemoryStream ms = new MemoryStream()) {
                byte[] buffer = new byte[4096];
                int count;
                while ((count = reader.Read(buffer, 0, buffer.Length)) != 0)
                    ms.Write(buffer, 0, count);
                return ms.ToArray();
            }
        }
    }
}
