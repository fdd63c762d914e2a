namespace Basket2.Import.Model
{
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum TypeDeposant
	{
		
		/// <remarks/>
		CapA,
		
		/// <remarks/>
		CapB,
		
		/// <remarks/>
		EntA,
		
		/// <remarks/>
		EntB,
		
		/// <remarks/>
		EntAdjA,
		
		/// <remarks/>
		EntAdjB,
		
		/// <remarks/>
		JoueurA,
		
		/// <remarks/>
		JoueurB,
		
		/// <remarks/>
		Autre,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum TypePerte
	{
		
		/// <remarks/>
		ParDefault,
		
		/// <remarks/>
		ParForfait,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum typeFaute
	{
		
		/// <remarks/>
		B,
		
		/// <remarks/>
		C,
		
		/// <remarks/>
		D,
		
		/// <remarks/>
		F,
		
		/// <remarks/>
		P,
		
		/// <remarks/>
		T,
		
		/// <remarks/>
		U,
        
        /// <remarks/>
        GD
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
	public enum ItemsChoiceType
	{
		
		/// <remarks/>
		actionJeu,
		
		/// <remarks/>
		@base,
		
		/// <remarks/>
		connexionPupitre,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum Couleur
	{
		
		/// <remarks/>
		Noir,
		
		/// <remarks/>
		Gris,
		
		/// <remarks/>
		Blanc,
		
		/// <remarks/>
		Marron,
		
		/// <remarks/>
		Rouge,
		
		/// <remarks/>
		Rose,
		
		/// <remarks/>
		Orange,
		
		/// <remarks/>
		Jaune,
		
		/// <remarks/>
		Vert,
		
		/// <remarks/>
		Turquoise,
		
		/// <remarks/>
		Bleu,
		
		/// <remarks/>
		Violet,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum EquipeAB
	{
		
		/// <remarks/>
		A,
		
		/// <remarks/>
		B,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum Surclassement
	{
		
		/// <remarks/>
		Departemental,
		
		/// <remarks/>
		Regional,
		
		/// <remarks/>
		National,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum moment
	{
		
		/// <remarks/>
		Avant,
		
		/// <remarks/>
		Pendant,
		
		/// <remarks/>
		Apres,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum TypeMoment
	{
		
		/// <remarks/>
		Immediatement,
		
		/// <remarks/>
		AuPremierBallonMort,
		
		/// <remarks/>
		ApresPremierBallonMort,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum reparation
	{
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("1LF")]
		Item1LF,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("2LF")]
		Item2LF,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("3LF")]
		Item3LF,
		
		/// <remarks/>
		C,
		
		/// <remarks/>
		R,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	public enum sensAttaque
	{
		
		/// <remarks/>
		Droit,
		
		/// <remarks/>
		Gauche,
	}
}
