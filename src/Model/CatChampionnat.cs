/*
 * Groups championships by their code under a named category with a cup flag; equality and hashing
 * use only the code, so names may differ.
 */
using System;
using System.Collections.Generic;

namespace Basket2.Model {
	[Serializable()]
	class CatChampionnat {
		public string nom { get; private set; }
		public string code { get; private set; }
		public Dictionary<string, Championnat> championnats { get; private set; }
		public bool estCoupe { get; private set; }

		public CatChampionnat(string nom, string code, bool estCoupe) {
			this.code = code;
			this.nom = nom;
			this.estCoupe = estCoupe;
			this.championnats = new Dictionary<string, Championnat>();
		}

		public void addChampionnat(Championnat c) {
			// Dictionary.Add throws on a duplicate or null championship code.
			this.championnats.Add(c.code, c);
		}

		public override bool Equals(object o) {
			return o is CatChampionnat && (o as CatChampionnat).code == this.code;
		}

		public override int GetHashCode() {
			return code.GetHashCode();
		}
	}
}
