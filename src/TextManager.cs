/*
 * Holds the characters who can appear, each with the phrase that announces them and their answers,
 * one per greeting type. Characters hands out this array to its readers.
 */
using UnityEngine;

public class TextManager : MonoBehaviour {
    [SerializeField]
    private Character[] characters =
    {
        new Character
        {
            appearingPhrase = "A sailor walks up to you",
            lines = new lineStruct[]
            {
                new lineStruct { type = TiposDeSaludo.Apreton, line = "Strong grip, landlubber!" },
                new lineStruct { type = TiposDeSaludo.Choque, line = "Ahoy! Up high!" },
                new lineStruct { type = TiposDeSaludo.Reverencia, line = "No need to bow, mate" }
            }
        },
        new Character
        {
            appearingPhrase = "Your new boss is coming",
            lines = new lineStruct[]
            {
                new lineStruct { type = TiposDeSaludo.Apreton, line = "Pleased to meet you" },
                new lineStruct { type = TiposDeSaludo.Reverencia, line = "Oh, how polite" }
            }
        }
    };

    public Character[] Characters
    {
        get { return characters; }
    }

    [System.Serializable]
    public struct Character
    {
        public string appearingPhrase;

        public lineStruct[] lines;
    }

    [System.Serializable]
    public struct lineStruct
    {
        public TiposDeSaludo type;

        public string line;
    }
}
