using UnityEngine;

public class UIMoreApp : MonoBehaviour
{
	public UIMoreDownLoad DownLoad;
	
	/// <summary>
	/// Package ids indexed by the number in a button's name. This order must match the buttons, not
	/// the order of the list in UIMoreDownLoad.
	/// </summary>
	private string[] moreApp = new string[]
	{
		"com.talkingpuppy.bubbles",//talking Puppy Bubble shoot
		"com.talkingpuppy.runner",//talking Puppy Dash
		"com.pet.mania.puzzle",//Petmania Puzzle
		"com.lily.times.monkey1.all",//monkey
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
		"com.talkingpet.pop",//Miss Pet Pop
		"com.pet.go",//Miss Pet GO
		"com.lily.talking.puppy",//Baby Talking Puppy
		"com.talking.pony.dash",//Pony Dash
		"com.talking.monkey.run",//Talking Monkey Run
		"com.talking.petpinball",//Pet PinBall
		"com.talking.chick.run",//Talking Chick Run
		"com.talkingkitten.bubbles",//talking Kitten Bubble shoot
		"com.lily.talking.dinosaur",//Talking Dinosaur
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
	
	public void ClickMoreApp(string ButtonName)
	{
		// The button name must be a plain integer inside the array bounds, or Parse throws
		// FormatException or the lookup throws IndexOutOfRangeException.
		int appIndex = int.Parse(ButtonName);
		// OpenDownLoadPanel looks the id up again in its own list to pick the name, icon and
		// poster.
		DownLoad.OpenDownLoadPanel(moreApp[appIndex]);
	}
}
