using UnityEngine;

public class UIMoreDownLoad : MonoBehaviour
{
	public GameObject DownLoadPanel;
	
	public UILabel GameName;
	public UISprite GameIcon;
	public UITexture GamePoster;

	private string GameLink;
	
	/// <summary>
	/// GamesList, GameNames and GameIconLink are parallel arrays: entry i of each describes the
	/// same game, so add, remove or reorder all three together.
	/// </summary>
	private string[] GamesList = new string[]
	{
		"com.lily.talking.dinosaur",//Talking Dinosaur
		"com.talkingpuppy.bubbles",//talking Puppy Bubble shoot
		"com.talkingkitten.bubbles",//talking Kitten Bubble shoot
		"com.pet.mania.puzzle",//Petmania Puzzle
		"com.lily.talking.puppy",//Baby Talking Puppy
		"com.talkingpet.pop",//Miss Pet Pop
		"com.pet.go",//Miss Pet GO
		"com.lily.times.tiger1.all",//tiger
		"com.lily.times.chick1.all",//chick
		"com.lily.times.dragon1.all",//dragon
		"com.lily.times.pony1.all",//pony
		"com.lily.times.calf1.all",//calf
		"com.lily.times.sheep1.all",//sheep
		"com.lily.times.snake1.all",//snake
		"com.lily.times.mouse1.all",//mouse
		"com.lily.times.rabbit1.all",//rabbit
		"com.lily.times.piggy1.all",//piggy
		"com.lily.times.dog1.all",//dog
		"com.talking.pony.dash",//Pony Dash
		"com.talking.monkey.run",//Talking Monkey Run
		"com.talking.petpinball",//Pet PinBall
		"com.talking.chick.run",//Talking Chick Run
		"com.talkingpuppy.runner",//talking Puppy Dash
		"com.lily.times.monkey1.all",//monkey
		"com.lily.talking.dog",//Talking Dog
		"com.lily.candy.cats",//Candy Cats
		"com.lily.talking.parrot",//Talking Parrot
		"com.lily.talking.bird",//Talking Bird
		"com.lily.times.cat3.all",//Talking Cat
		"com.lily.times.tweenshusky.all",//Talking TweensHusky Dog
		"com.lily.times.puppychick.all",//Talking Puppy And Chick
		"com.lily.times.basset2.all",//Talking Basset
		"com.talkingpet.home",//Talking Friend Home
		"com.talking.dog.run",//Dog Run
		"com.talkingdog.bubble",//Dog Bubble
		"com.lily.ar.cat",//AR Cat
		"com.lily.dinosaur.mania",//Dinosaur Mania
		"com.lily.dog.mania",//Dog Mania
		"com.dinosaur.bubble",//Dinosaur Bubble
		"com.lily.talking.unicorn",//Talking Unicorn
	};
	
	private string[] GameNames = new string[]
	{
        "Talking Dinosaur",
        "Puppy Bubble",
		"Kitten Bubble",
		"Pet Mania",
		"My Talking Puppy",
		"Puppy Pop",
		"Pet GO",
		"Talking Tiger",
		"Talking Chick",
		"Talking Dragon",
		"Talking Pony",
		"Talking Calf",
		"Talking Sheep",
		"Talking Snake",
		"Talking Mouse",
		"Talking Rabbit",
		"Talking Pig",
		"Talking Puppy",
		"Pony Dush",
		"Monkey Run",
		"Pet PinBall",
		"Chick Run",
		"Puppy Runner",
		"Talking Monkey",
		"Talking Dog",
		"Candy Cats",
		"Talking Parrot",
		"Talking Bird",
		"Talking Cat",
		"Talking Husky Dog",
		"Talking Puppy And Chick",
		"Talking Basset",
		"Talking Friend Home",
		"Dog Run",
		"Dog Bubble",
		"AR Cat",
		"Dinosaur Mania",
		"Dog Mania",
		"Dinosaur Bubble",
		"Talking Unicorn",
	};
	
	
	/// <summary>
	/// Icon names do not follow list order; each is the sprite name for the game at the same index.
	/// </summary>
	private string[] GameIconLink = new string[]
	{
        "More_24",
		"More_13",
		"More_23",
		"More_15",
		"More_16",
		"More_18",
		"More_17",
		"More_2",
		"More_3",
		"More_4",
		"More_5",
		"More_6",
		"More_7",
		"More_8",
		"More_9",
		"More_10",
		"More_11",
		"More_12",
		"More_19",
		"More_20",
		"More_21",
		"More_22",
		"More_14",
		"More_1",
		"More_25",
		"More_26",
		"More_27",
		"More_28",
		"More_29",
		"More_30",
		"More_31",
		"More_32",
		"More_33",
		"More_34",
		"More_35",
		"More_36",
		"More_37",
		"More_38",
		"More_39",
		"More_40",
	};
	
	public void OpenDownLoadPanel(string link)
	{
		GameLink = link;
		DownLoadPanel.SetActive(true);
		// An id not found in GamesList leaves gameIndex at 0, so the panel shows the first game's name,
		// icon and poster while GameLink still holds the requested id.
		int gameIndex = 0;
		for(int i=0;i<GamesList.Length;i++)
		{
			if(link == GamesList[i])
			{
				gameIndex = i;
				break;
			}
		}
		GameName.text = GameNames[gameIndex];
		GameIcon.spriteName = GameIconLink[gameIndex];
		// The poster is loaded by display name from a Resources/DownLoad folder, so renaming an
		// entry in GameNames needs the texture renamed too. A missing file gives a null texture.
		GamePoster.mainTexture = Resources.Load("DownLoad/"+GameNames[gameIndex],typeof(Texture)) as Texture;
	}
	
	public void CloseDownLoadPanel()
	{
		DownLoadPanel.SetActive(false);
	}
	
	public void DownLoad()
	{
		// Opens the store page for the package id last passed to OpenDownLoadPanel.
		Application.OpenURL("market://details?id="+GameLink);
		DownLoadPanel.SetActive(false);
	}
}
